/*
 * Response handler signature taking the sender and SetAdvDataEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void SetAdvDataEventHandler (object sender, SetAdvDataEventArgs e);
}
