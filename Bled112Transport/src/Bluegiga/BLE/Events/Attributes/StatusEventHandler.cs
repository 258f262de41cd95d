/*
 * Attributes StatusEventArgs handler, distinct from the Connection namespace one.
 */
namespace Bluegiga.BLE.Events.Attributes
{
	public delegate void StatusEventHandler (object sender, StatusEventArgs e);
}
