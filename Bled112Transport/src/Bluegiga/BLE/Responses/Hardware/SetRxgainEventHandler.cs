/*
 * Response handler signature taking the sender and SetRxgainEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void SetRxgainEventHandler (object sender, SetRxgainEventArgs e);
}
