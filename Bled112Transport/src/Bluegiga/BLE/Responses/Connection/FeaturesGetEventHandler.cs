/*
 * Response handler signature taking the sender and FeaturesGetEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void FeaturesGetEventHandler (object sender, FeaturesGetEventArgs e);
}
