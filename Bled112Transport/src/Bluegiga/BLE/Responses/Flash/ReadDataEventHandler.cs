/*
 * Response handler signature taking the sender and ReadDataEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
	public delegate void ReadDataEventHandler (object sender, ReadDataEventArgs e);
}
