/*
 * Handler signature taking the sending object and FeatureIndEventArgs.
 */
namespace Bluegiga.BLE.Events.Connection
{
	public delegate void FeatureIndEventHandler (object sender, FeatureIndEventArgs e);
}
