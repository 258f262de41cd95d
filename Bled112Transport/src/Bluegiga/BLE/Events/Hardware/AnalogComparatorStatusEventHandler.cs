/*
 * Handler signature taking the sending object and AnalogComparatorStatusEventArgs.
 */
namespace Bluegiga.BLE.Events.Hardware
{
	public delegate void AnalogComparatorStatusEventHandler (object sender, AnalogComparatorStatusEventArgs e);
}
