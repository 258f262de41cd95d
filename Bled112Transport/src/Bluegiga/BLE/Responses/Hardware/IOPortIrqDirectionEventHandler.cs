/*
 * Response handler signature taking the sender and IOPortIrqDirectionEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void IOPortIrqDirectionEventHandler (object sender, IOPortIrqDirectionEventArgs e);
}
