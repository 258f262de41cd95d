/*
 * Response handler signature taking the sender and EndpointSetWatermarksEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void EndpointSetWatermarksEventHandler (object sender, EndpointSetWatermarksEventArgs e);
}
