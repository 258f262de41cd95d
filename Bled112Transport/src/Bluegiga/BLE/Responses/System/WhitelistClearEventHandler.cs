/*
 * Response handler signature taking the sender and WhitelistClearEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void WhitelistClearEventHandler (object sender, WhitelistClearEventArgs e);
}
