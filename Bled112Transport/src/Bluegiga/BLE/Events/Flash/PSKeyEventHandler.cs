/*
 * Handler signature taking the sending object and PSKeyEventArgs.
 */
namespace Bluegiga.BLE.Events.Flash
{
	public delegate void PSKeyEventHandler (object sender, PSKeyEventArgs e);
}
