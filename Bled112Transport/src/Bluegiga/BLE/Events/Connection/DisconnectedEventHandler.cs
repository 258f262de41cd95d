/*
 * Handler signature taking the sending object and DisconnectedEventArgs.
 */
namespace Bluegiga.BLE.Events.Connection
{
	public delegate void DisconnectedEventHandler (object sender, DisconnectedEventArgs e);
}
