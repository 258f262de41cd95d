/*
 * Response handler signature taking the sender and AttributeWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void AttributeWriteEventHandler (object sender, AttributeWriteEventArgs e);
}
