/*
 * Response handler signature taking the sender and AnalogComparatorConfigIrqEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void AnalogComparatorConfigIrqEventHandler (object sender, AnalogComparatorConfigIrqEventArgs e);
}
