/*
 * Response handler signature taking the sender and PSDumpEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
	public delegate void PSDumpEventHandler (object sender, PSDumpEventArgs e);
}
