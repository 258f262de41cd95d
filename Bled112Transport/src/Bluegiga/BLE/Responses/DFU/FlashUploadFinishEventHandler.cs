/*
 * Response handler signature taking the sender and FlashUploadFinishEventArgs.
 */
namespace Bluegiga.BLE.Responses.DFU
{
	public delegate void FlashUploadFinishEventHandler (object sender, FlashUploadFinishEventArgs e);
}
