/*
 * Response handler signature taking the sender and ReadByGroupTypeEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void ReadByGroupTypeEventHandler (object sender, ReadByGroupTypeEventArgs e);
}
