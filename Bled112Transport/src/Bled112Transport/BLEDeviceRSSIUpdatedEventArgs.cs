/*
 * Carries the RSSI value that the averaging logic reports through its RSSIUpdated event.
 */
using System;

namespace Bled112Transport
{
  #region Event arguments

  public sealed class BLEDeviceRSSIUpdatedEventArgs : EventArgs
  {
    public sbyte RSSI { get; private set; }

    public BLEDeviceRSSIUpdatedEventArgs(sbyte rssi) 
    {
      this.RSSI = rssi;
    }
  }

  #endregion
}
