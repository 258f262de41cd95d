/*
 * Response handler signature taking the sender and PSEraseEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
	public delegate void PSEraseEventHandler (object sender, PSEraseEventArgs e);
}
