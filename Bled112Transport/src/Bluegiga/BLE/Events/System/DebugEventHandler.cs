/*
 * System event DebugEventArgs handler, distinct from the Test response one.
 */
namespace Bluegiga.BLE.Events.System
{
	public delegate void DebugEventHandler (object sender, DebugEventArgs e);
}
