/*
 * Response handler signature taking the sender and GetConnectionsEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void GetConnectionsEventHandler (object sender, GetConnectionsEventArgs e);
}
