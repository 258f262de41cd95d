/*
 * Response handler signature taking the sender and IOPortReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void IOPortReadEventHandler (object sender, IOPortReadEventArgs e);
}
