/*
 * Response handler signature taking the sender and ReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
	public delegate void ReadEventHandler (object sender, ReadEventArgs e);
}
