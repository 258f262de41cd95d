/*
 * Response handler signature taking the sender and PasskeyEntryEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
	public delegate void PasskeyEntryEventHandler (object sender, PasskeyEntryEventArgs e);
}
