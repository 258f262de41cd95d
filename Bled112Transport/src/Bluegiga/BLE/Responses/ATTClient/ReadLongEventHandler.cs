/*
 * Response handler signature taking the sender and ReadLongEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void ReadLongEventHandler (object sender, ReadLongEventArgs e);
}
