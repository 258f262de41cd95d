/*
 * Response handler signature taking the sender and WriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
	public delegate void WriteEventHandler (object sender, WriteEventArgs e);
}
