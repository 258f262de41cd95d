/*
 * Handler signature taking the sending object and EndpointWatermarkTXEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
	public delegate void EndpointWatermarkTXEventHandler (object sender, EndpointWatermarkTXEventArgs e);
}
