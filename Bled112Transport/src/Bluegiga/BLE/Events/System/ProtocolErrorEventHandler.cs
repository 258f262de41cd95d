/*
 * Handler signature taking the sending object and ProtocolErrorEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
	public delegate void ProtocolErrorEventHandler (object sender, ProtocolErrorEventArgs e);
}
