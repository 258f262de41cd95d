/*
 * DFU ResetEventArgs response handler, distinct from the System namespace one.
 */
namespace Bluegiga.BLE.Responses.DFU
{
	public delegate void ResetEventHandler (object sender, ResetEventArgs e);
}
