/*
 * Response handler signature taking the sender and SPIConfigEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void SPIConfigEventHandler (object sender, SPIConfigEventArgs e);
}
