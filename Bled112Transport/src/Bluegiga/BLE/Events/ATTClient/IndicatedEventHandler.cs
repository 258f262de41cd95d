/*
 * Handler signature taking the sending object and IndicatedEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
	public delegate void IndicatedEventHandler (object sender, IndicatedEventArgs e);
}
