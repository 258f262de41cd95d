/*
 * Response handler signature taking the sender and SetFilteringEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void SetFilteringEventHandler (object sender, SetFilteringEventArgs e);
}
