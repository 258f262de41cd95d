/*
 * Response handler signature taking the sender and SetOobDataEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
	public delegate void SetOobDataEventHandler (object sender, SetOobDataEventArgs e);
}
