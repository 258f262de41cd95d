/*
 * Response handler signature taking the sender and UserReadResponseEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
	public delegate void UserReadResponseEventHandler (object sender, UserReadResponseEventArgs e);
}
