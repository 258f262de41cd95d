/*
 * Response handler signature taking the sender and EncryptStartEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
	public delegate void EncryptStartEventHandler (object sender, EncryptStartEventArgs e);
}
