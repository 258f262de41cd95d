/*
 * Response handler signature taking the sender and EndpointTXEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void EndpointTXEventHandler (object sender, EndpointTXEventArgs e);
}
