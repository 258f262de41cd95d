/*
 * Response handler signature taking the sender and ReadTypeEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
	public delegate void ReadTypeEventHandler (object sender, ReadTypeEventArgs e);
}
