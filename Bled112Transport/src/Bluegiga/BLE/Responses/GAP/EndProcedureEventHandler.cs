/*
 * Response handler signature taking the sender and EndProcedureEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void EndProcedureEventHandler (object sender, EndProcedureEventArgs e);
}
