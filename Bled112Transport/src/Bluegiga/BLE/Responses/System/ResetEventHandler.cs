/*
 * System ResetEventArgs response handler, distinct from the DFU namespace one.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void ResetEventHandler (object sender, ResetEventArgs e);
}
