/*
 * Response handler signature taking the sender and DeleteBondingEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
	public delegate void DeleteBondingEventHandler (object sender, DeleteBondingEventArgs e);
}
