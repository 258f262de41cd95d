/*
 * System BootEventArgs handler, distinct from the DFU namespace one.
 */
namespace Bluegiga.BLE.Events.System
{
	public delegate void BootEventHandler (object sender, BootEventArgs e);
}
