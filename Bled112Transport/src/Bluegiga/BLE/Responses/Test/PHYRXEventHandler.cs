/*
 * Response handler signature taking the sender and PHYRXEventArgs.
 */
namespace Bluegiga.BLE.Responses.Test
{
	public delegate void PHYRXEventHandler (object sender, PHYRXEventArgs e);
}
