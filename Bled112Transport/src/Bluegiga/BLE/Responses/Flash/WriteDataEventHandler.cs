/*
 * Response handler signature taking the sender and WriteDataEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
	public delegate void WriteDataEventHandler (object sender, WriteDataEventArgs e);
}
