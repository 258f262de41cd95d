/*
 * Response handler signature taking the sender and I2CWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void I2CWriteEventHandler (object sender, I2CWriteEventArgs e);
}
