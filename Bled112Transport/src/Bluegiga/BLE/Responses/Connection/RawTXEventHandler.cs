/*
 * Response handler signature taking the sender and RawTXEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void RawTXEventHandler (object sender, RawTXEventArgs e);
}
