/*
 * Response handler signature taking the sender and ADCReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void ADCReadEventHandler (object sender, ADCReadEventArgs e);
}
