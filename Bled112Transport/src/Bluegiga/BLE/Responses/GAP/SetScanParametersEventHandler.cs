/*
 * Response handler signature taking the sender and SetScanParametersEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void SetScanParametersEventHandler (object sender, SetScanParametersEventArgs e);
}
