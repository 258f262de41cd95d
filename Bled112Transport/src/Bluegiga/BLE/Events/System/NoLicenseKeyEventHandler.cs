/*
 * Handler signature taking the sending object and NoLicenseKeyEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
	public delegate void NoLicenseKeyEventHandler (object sender, NoLicenseKeyEventArgs e);
}
