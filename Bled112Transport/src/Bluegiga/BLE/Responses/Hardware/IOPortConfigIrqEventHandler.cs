/*
 * Response handler signature taking the sender and IOPortConfigIrqEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void IOPortConfigIrqEventHandler (object sender, IOPortConfigIrqEventArgs e);
}
