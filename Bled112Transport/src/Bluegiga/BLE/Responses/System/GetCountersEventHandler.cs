/*
 * Response handler signature taking the sender and GetCountersEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void GetCountersEventHandler (object sender, GetCountersEventArgs e);
}
