/*
 * Handler signature taking the sending object and IOPortStatusEventArgs.
 */
namespace Bluegiga.BLE.Events.Hardware
{
	public delegate void IOPortStatusEventHandler (object sender, IOPortStatusEventArgs e);
}
