/*
 * Response handler signature taking the sender and ChannelMapGetEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void ChannelMapGetEventHandler (object sender, ChannelMapGetEventArgs e);
}
