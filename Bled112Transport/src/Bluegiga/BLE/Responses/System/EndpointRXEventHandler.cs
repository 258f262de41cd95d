/*
 * Response handler signature taking the sender and EndpointRXEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void EndpointRXEventHandler (object sender, EndpointRXEventArgs e);
}
