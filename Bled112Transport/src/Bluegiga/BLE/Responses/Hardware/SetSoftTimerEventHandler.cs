/*
 * Response handler signature taking the sender and SetSoftTimerEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void SetSoftTimerEventHandler (object sender, SetSoftTimerEventArgs e);
}
