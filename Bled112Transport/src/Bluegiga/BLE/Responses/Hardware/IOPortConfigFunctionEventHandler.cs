/*
 * Response handler signature taking the sender and IOPortConfigFunctionEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
	public delegate void IOPortConfigFunctionEventHandler (object sender, IOPortConfigFunctionEventArgs e);
}
