/*
 * Response handler signature taking the sender and PHYTXEventArgs.
 */
namespace Bluegiga.BLE.Responses.Test
{
	public delegate void PHYTXEventHandler (object sender, PHYTXEventArgs e);
}
