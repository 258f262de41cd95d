/*
 * DFU BootEventArgs handler, distinct from the System namespace one.
 */
namespace Bluegiga.BLE.Events.DFU
{
	public delegate void BootEventHandler (object sender, BootEventArgs e);
}
