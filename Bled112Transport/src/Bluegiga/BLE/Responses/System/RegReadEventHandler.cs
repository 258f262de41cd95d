/*
 * Response handler signature taking the sender and RegReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void RegReadEventHandler (object sender, RegReadEventArgs e);
}
