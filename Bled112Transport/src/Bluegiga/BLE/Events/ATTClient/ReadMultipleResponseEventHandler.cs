/*
 * Handler signature taking the sending object and ReadMultipleResponseEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
	public delegate void ReadMultipleResponseEventHandler (object sender, ReadMultipleResponseEventArgs e);
}
