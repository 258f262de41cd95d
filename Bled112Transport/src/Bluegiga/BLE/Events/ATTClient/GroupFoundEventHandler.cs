/*
 * Handler signature taking the sending object and GroupFoundEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
	public delegate void GroupFoundEventHandler (object sender, GroupFoundEventArgs e);
}
