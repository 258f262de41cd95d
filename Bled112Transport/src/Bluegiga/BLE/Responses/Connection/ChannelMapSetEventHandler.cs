/*
 * Response handler signature taking the sender and ChannelMapSetEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void ChannelMapSetEventHandler (object sender, ChannelMapSetEventArgs e);
}
