/*
 * Handler signature taking the sending object and ValueEventArgs.
 */
namespace Bluegiga.BLE.Events.Attributes
{
	public delegate void ValueEventHandler (object sender, ValueEventArgs e);
}
