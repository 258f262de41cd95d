/*
 * Handler signature taking the sending object and BondStatusEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
	public delegate void BondStatusEventHandler (object sender, BondStatusEventArgs e);
}
