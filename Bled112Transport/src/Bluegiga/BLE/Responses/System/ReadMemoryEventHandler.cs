/*
 * Response handler signature taking the sender and ReadMemoryEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void ReadMemoryEventHandler (object sender, ReadMemoryEventArgs e);
}
