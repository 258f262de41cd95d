/*
 * Response handler signature taking the sender and WhitelistBondsEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
	public delegate void WhitelistBondsEventHandler (object sender, WhitelistBondsEventArgs e);
}
