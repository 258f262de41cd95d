/*
 * Response handler signature taking the sender and PSLoadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
	public delegate void PSLoadEventHandler (object sender, PSLoadEventArgs e);
}
