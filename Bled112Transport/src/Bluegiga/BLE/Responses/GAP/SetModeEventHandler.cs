/*
 * Response handler signature taking the sender and SetModeEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void SetModeEventHandler (object sender, SetModeEventArgs e);
}
