/*
 * Handler signature taking the sending object and SMPDataEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
	public delegate void SMPDataEventHandler (object sender, SMPDataEventArgs e);
}
