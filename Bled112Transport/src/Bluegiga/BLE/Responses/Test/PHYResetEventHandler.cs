/*
 * Response handler signature taking the sender and PHYResetEventArgs.
 */
namespace Bluegiga.BLE.Responses.Test
{
	public delegate void PHYResetEventHandler (object sender, PHYResetEventArgs e);
}
