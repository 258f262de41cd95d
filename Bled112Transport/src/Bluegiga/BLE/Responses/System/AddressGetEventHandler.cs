/*
 * Response handler signature taking the sender and AddressGetEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
	public delegate void AddressGetEventHandler (object sender, AddressGetEventArgs e);
}
