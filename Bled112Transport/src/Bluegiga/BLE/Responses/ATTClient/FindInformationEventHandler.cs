/*
 * Response handler for FindInformationEventArgs, separate from the FindInformationFound event.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void FindInformationEventHandler (object sender, FindInformationEventArgs e);
}
