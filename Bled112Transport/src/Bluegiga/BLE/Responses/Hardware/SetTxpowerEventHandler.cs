/*
 * Response handler signature taking the sender and SetTxpowerEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void SetTxpowerEventHandler (object sender, SetTxpowerEventArgs e);
}
