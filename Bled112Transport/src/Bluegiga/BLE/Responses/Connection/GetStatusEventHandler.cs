/*
 * Response handler signature taking the sender and GetStatusEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void GetStatusEventHandler (object sender, GetStatusEventArgs e);
}
