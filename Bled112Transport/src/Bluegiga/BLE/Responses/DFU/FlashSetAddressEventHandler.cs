/*
 * Response handler signature taking the sender and FlashSetAddressEventArgs.
 */
namespace Bluegiga.BLE.Responses.DFU
{
	public delegate void FlashSetAddressEventHandler (object sender, FlashSetAddressEventArgs e);
}
