/*
 * Handler signature taking the sending object and ModeChangedEventArgs.
 */
namespace Bluegiga.BLE.Events.GAP
{
	public delegate void ModeChangedEventHandler (object sender, ModeChangedEventArgs e);
}
