/*
 * Response handler signature taking the sender and IOPortIrqEnableEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void IOPortIrqEnableEventHandler (object sender, IOPortIrqEnableEventArgs e);
}
