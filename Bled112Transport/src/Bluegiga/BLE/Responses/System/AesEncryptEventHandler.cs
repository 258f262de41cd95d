/*
 * Response handler signature taking the sender and AesEncryptEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void AesEncryptEventHandler (object sender, AesEncryptEventArgs e);
}
