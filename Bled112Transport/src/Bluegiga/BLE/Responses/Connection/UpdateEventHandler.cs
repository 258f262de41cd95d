/*
 * Response handler signature taking the sender and UpdateEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void UpdateEventHandler (object sender, UpdateEventArgs e);
}
