/*
 * Handler signature taking the sending object and BondingFailEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
	public delegate void BondingFailEventHandler (object sender, BondingFailEventArgs e);
}
