/*
 * Handler signature taking the sending object and RawRXEventArgs.
 */
namespace Bluegiga.BLE.Events.Connection
{
	public delegate void RawRXEventHandler (object sender, RawRXEventArgs e);
}
