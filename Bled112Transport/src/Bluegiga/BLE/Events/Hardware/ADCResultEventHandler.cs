/*
 * Handler signature taking the sending object and ADCResultEventArgs.
 */
namespace Bluegiga.BLE.Events.Hardware
{
	public delegate void ADCResultEventHandler (object sender, ADCResultEventArgs e);
}
