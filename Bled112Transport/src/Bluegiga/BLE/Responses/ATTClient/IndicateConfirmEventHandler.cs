/*
 * Response handler signature taking the sender and IndicateConfirmEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void IndicateConfirmEventHandler (object sender, IndicateConfirmEventArgs e);
}
