/*
 * Handler signature taking the sending object and PasskeyDisplayEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
	public delegate void PasskeyDisplayEventHandler (object sender, PasskeyDisplayEventArgs e);
}
