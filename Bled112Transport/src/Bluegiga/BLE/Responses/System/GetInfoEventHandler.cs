/*
 * Response handler signature taking the sender and GetInfoEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void GetInfoEventHandler (object sender, GetInfoEventArgs e);
}
