/*
 * Response handler signature taking the sender and FindByTypeValueEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void FindByTypeValueEventHandler (object sender, FindByTypeValueEventArgs e);
}
