/*
 * Response handler signature taking the sender and IOPortConfigDirectionEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void IOPortConfigDirectionEventHandler (object sender, IOPortConfigDirectionEventArgs e);
}
