/*
 * Response handler signature taking the sender and PSDefragEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
	public delegate void PSDefragEventHandler (object sender, PSDefragEventArgs e);
}
