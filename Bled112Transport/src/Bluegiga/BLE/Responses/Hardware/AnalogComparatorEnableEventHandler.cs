/*
 * Response handler signature taking the sender and AnalogComparatorEnableEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void AnalogComparatorEnableEventHandler (object sender, AnalogComparatorEnableEventArgs e);
}
