/*
 * Response handler signature taking the sender and SetPrivacyFlagsEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void SetPrivacyFlagsEventHandler (object sender, SetPrivacyFlagsEventArgs e);
}
