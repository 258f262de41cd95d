/*
 * Connection StatusEventArgs handler, distinct from the Attributes namespace one.
 */
namespace Bluegiga.BLE.Events.Connection
{
	public delegate void StatusEventHandler (object sender, StatusEventArgs e);
}
