/*
 * Response handler for ReadMultipleEventArgs, separate from the ReadMultipleResponse event.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void ReadMultipleEventHandler (object sender, ReadMultipleEventArgs e);
}
