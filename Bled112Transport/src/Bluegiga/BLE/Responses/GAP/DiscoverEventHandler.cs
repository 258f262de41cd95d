/*
 * Response handler signature taking the sender and DiscoverEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void DiscoverEventHandler (object sender, DiscoverEventArgs e);
}
