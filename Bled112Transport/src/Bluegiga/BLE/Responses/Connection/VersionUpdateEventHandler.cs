/*
 * Response handler signature taking the sender and VersionUpdateEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void VersionUpdateEventHandler (object sender, VersionUpdateEventArgs e);
}
