/*
 * Response handler signature taking the sender and ReadByTypeEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void ReadByTypeEventHandler (object sender, ReadByTypeEventArgs e);
}
