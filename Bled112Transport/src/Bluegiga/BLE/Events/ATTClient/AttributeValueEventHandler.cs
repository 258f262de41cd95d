/*
 * Handler signature taking the sending object and AttributeValueEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
	public delegate void AttributeValueEventHandler (object sender, AttributeValueEventArgs e);
}
