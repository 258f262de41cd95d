/*
 * Handler signature taking the sending object and FindInformationFoundEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
	public delegate void FindInformationFoundEventHandler (object sender, FindInformationFoundEventArgs e);
}
