/*
 * Response handler signature taking the sender and SetBondableModeEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
	public delegate void SetBondableModeEventHandler (object sender, SetBondableModeEventArgs e);
}
