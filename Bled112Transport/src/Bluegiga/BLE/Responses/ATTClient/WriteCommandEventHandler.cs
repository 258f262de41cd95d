/*
 * Response handler signature taking the sender and WriteCommandEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void WriteCommandEventHandler (object sender, WriteCommandEventArgs e);
}
