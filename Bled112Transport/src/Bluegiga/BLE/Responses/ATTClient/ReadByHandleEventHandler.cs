/*
 * Response handler signature taking the sender and ReadByHandleEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void ReadByHandleEventHandler (object sender, ReadByHandleEventArgs e);
}
