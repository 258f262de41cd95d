/*
 * Response handler signature taking the sender and SetParametersEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
	public delegate void SetParametersEventHandler (object sender, SetParametersEventArgs e);
}
