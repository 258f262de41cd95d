/*
 * Response handler signature taking the sender and GetRssiEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void GetRssiEventHandler (object sender, GetRssiEventArgs e);
}
