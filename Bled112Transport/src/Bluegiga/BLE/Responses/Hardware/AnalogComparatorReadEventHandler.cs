/*
 * Response handler signature taking the sender and AnalogComparatorReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void AnalogComparatorReadEventHandler (object sender, AnalogComparatorReadEventArgs e);
}
