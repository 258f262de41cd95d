/*
 * Response handler signature taking the sender and ErasePageEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
	public delegate void ErasePageEventHandler (object sender, ErasePageEventArgs e);
}
