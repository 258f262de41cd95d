/*
 * Response handler signature taking the sender and UserWriteResponseEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
	public delegate void UserWriteResponseEventHandler (object sender, UserWriteResponseEventArgs e);
}
