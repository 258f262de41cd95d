/*
 * Handler signature taking the sending object and ProcedureCompletedEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
	public delegate void ProcedureCompletedEventHandler (object sender, ProcedureCompletedEventArgs e);
}
