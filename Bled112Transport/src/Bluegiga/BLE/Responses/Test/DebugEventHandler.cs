/*
 * Test response DebugEventArgs handler, distinct from the System event one.
 */
namespace Bluegiga.BLE.Responses.Test
{
	public delegate void DebugEventHandler (object sender, DebugEventArgs e);
}
