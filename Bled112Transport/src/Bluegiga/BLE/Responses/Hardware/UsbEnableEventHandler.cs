/*
 * Response handler signature taking the sender and UsbEnableEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void UsbEnableEventHandler (object sender, UsbEnableEventArgs e);
}
