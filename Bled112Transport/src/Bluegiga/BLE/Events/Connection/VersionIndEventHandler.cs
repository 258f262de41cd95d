/*
 * Handler signature taking the sending object and VersionIndEventArgs.
 */
namespace Bluegiga.BLE.Events.Connection
{
	public delegate void VersionIndEventHandler (object sender, VersionIndEventArgs e);
}
