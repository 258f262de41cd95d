/*
 * Response handler for DisconnectEventArgs, separate from the Disconnected event.
 */
namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void DisconnectEventHandler (object sender, DisconnectEventArgs e);
}
