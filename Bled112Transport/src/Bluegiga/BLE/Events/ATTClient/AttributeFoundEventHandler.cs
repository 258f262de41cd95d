/*
 * Handler signature taking the sending object and AttributeFoundEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
	public delegate void AttributeFoundEventHandler (object sender, AttributeFoundEventArgs e);
}
