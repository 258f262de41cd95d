/*
 * Response handler signature taking the sender and AesDecryptEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void AesDecryptEventHandler (object sender, AesDecryptEventArgs e);
}
