/*
 * Response handler signature taking the sender and GetChannelMapEventArgs.
 */
namespace Bluegiga.BLE.Responses.Test
{
	public delegate void GetChannelMapEventHandler (object sender, GetChannelMapEventArgs e);
}
