/*
 * Response handler signature taking the sender and SendEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
	public delegate void SendEventHandler (object sender, SendEventArgs e);
}
