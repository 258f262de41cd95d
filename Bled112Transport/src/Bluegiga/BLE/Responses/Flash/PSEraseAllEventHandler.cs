/*
 * Response handler signature taking the sender and PSEraseAllEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
	public delegate void PSEraseAllEventHandler (object sender, PSEraseAllEventArgs e);
}
