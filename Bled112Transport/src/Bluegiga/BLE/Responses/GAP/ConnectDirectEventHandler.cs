/*
 * Response handler signature taking the sender and ConnectDirectEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void ConnectDirectEventHandler (object sender, ConnectDirectEventArgs e);
}
