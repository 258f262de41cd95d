/*
 * Handler signature taking the sending object and UserReadRequestEventArgs.
 */
namespace Bluegiga.BLE.Events.Attributes
{
	public delegate void UserReadRequestEventHandler (object sender, UserReadRequestEventArgs e);
}
