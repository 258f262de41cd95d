/*
 * Response handler signature taking the sender and PHYEndEventArgs.
 */
namespace Bluegiga.BLE.Responses.Test
{
	public delegate void PHYEndEventHandler (object sender, PHYEndEventArgs e);
}
