/*
 * Handler signature taking the sending object and EndpointWatermarkRXEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
	public delegate void EndpointWatermarkRXEventHandler (object sender, EndpointWatermarkRXEventArgs e);
}
