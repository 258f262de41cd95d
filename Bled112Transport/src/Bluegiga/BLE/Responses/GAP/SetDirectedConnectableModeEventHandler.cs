/*
 * Response handler signature taking the sender and SetDirectedConnectableModeEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void SetDirectedConnectableModeEventHandler (object sender, SetDirectedConnectableModeEventArgs e);
}
