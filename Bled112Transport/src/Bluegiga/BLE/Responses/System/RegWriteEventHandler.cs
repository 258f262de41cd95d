/*
 * Response handler signature taking the sender and RegWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void RegWriteEventHandler (object sender, RegWriteEventArgs e);
}
