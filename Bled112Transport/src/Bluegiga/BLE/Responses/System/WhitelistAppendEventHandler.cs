/*
 * Response handler signature taking the sender and WhitelistAppendEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void WhitelistAppendEventHandler (object sender, WhitelistAppendEventArgs e);
}
