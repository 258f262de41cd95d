/*
 * Response handler signature taking the sender and WhitelistRemoveEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void WhitelistRemoveEventHandler (object sender, WhitelistRemoveEventArgs e);
}
