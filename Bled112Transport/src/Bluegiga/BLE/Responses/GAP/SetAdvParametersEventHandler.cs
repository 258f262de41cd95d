/*
 * Response handler signature taking the sender and SetAdvParametersEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void SetAdvParametersEventHandler (object sender, SetAdvParametersEventArgs e);
}
