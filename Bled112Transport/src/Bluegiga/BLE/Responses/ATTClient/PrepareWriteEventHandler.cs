/*
 * Response handler signature taking the sender and PrepareWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void PrepareWriteEventHandler (object sender, PrepareWriteEventArgs e);
}
