/*
 * Response handler signature taking the sender and TimerComparatorEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void TimerComparatorEventHandler (object sender, TimerComparatorEventArgs e);
}
