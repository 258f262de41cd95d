/*
 * Response handler signature taking the sender and ConnectSelectiveEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void ConnectSelectiveEventHandler (object sender, ConnectSelectiveEventArgs e);
}
