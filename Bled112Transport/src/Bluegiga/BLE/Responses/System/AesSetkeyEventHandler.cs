/*
 * Response handler signature taking the sender and AesSetkeyEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void AesSetkeyEventHandler (object sender, AesSetkeyEventArgs e);
}
