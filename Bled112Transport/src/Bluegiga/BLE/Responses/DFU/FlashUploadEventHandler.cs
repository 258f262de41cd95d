/*
 * Response handler signature taking the sender and FlashUploadEventArgs.
 */
namespace Bluegiga.BLE.Responses.DFU
{
	public delegate void FlashUploadEventHandler (object sender, FlashUploadEventArgs e);
}
