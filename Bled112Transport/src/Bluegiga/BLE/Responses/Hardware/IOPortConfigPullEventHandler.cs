/*
 * Response handler signature taking the sender and IOPortConfigPullEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void IOPortConfigPullEventHandler (object sender, IOPortConfigPullEventArgs e);
}
