/*
 * Handler signature taking the sending object and PasskeyRequestEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
	public delegate void PasskeyRequestEventHandler (object sender, PasskeyRequestEventArgs e);
}
