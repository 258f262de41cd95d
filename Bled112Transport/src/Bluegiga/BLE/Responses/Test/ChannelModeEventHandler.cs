/*
 * Response handler signature taking the sender and ChannelModeEventArgs.
 */
namespace Bluegiga.BLE.Responses.Test
{
	public delegate void ChannelModeEventHandler (object sender, ChannelModeEventArgs e);
}
