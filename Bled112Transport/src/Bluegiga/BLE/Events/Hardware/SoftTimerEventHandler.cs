/*
 * Handler signature taking the sending object and SoftTimerEventArgs.
 */
namespace Bluegiga.BLE.Events.Hardware
{
	public delegate void SoftTimerEventHandler (object sender, SoftTimerEventArgs e);
}
