/*
 * Response handler signature taking the sender and GetBondsEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
	public delegate void GetBondsEventHandler (object sender, GetBondsEventArgs e);
}
