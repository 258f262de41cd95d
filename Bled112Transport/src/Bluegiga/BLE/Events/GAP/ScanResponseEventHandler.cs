/*
 * Handler signature taking the sending object and ScanResponseEventArgs.
 */
namespace Bluegiga.BLE.Events.GAP
{
	public delegate void ScanResponseEventHandler (object sender, ScanResponseEventArgs e);
}
