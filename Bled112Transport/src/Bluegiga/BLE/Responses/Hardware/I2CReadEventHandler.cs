/*
 * Response handler signature taking the sender and I2CReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void I2CReadEventHandler (object sender, I2CReadEventArgs e);
}
