/*
 * Response handler signature taking the sender and HelloEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void HelloEventHandler (object sender, HelloEventArgs e);
}
