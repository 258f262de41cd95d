/*
 * Handler signature taking the sending object and ScriptFailureEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
	public delegate void ScriptFailureEventHandler (object sender, ScriptFailureEventArgs e);
}
