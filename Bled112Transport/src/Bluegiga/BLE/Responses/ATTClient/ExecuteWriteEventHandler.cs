/*
 * Response handler signature taking the sender and ExecuteWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void ExecuteWriteEventHandler (object sender, ExecuteWriteEventArgs e);
}
