/*
 * Response handler signature taking the sender and PSSaveEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
	public delegate void PSSaveEventHandler (object sender, PSSaveEventArgs e);
}
