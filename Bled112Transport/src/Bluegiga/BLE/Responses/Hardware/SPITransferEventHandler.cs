/*
 * Response handler signature taking the sender and SPITransferEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void SPITransferEventHandler (object sender, SPITransferEventArgs e);
}
