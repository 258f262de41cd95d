/*
 * Response handler signature taking the sender and IOPortWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void IOPortWriteEventHandler (object sender, IOPortWriteEventArgs e);
}
