/*
 * Keeps discovered devices in a thread-safe BlockingCollection that producers and consumers can
 * share, with address-based lookup. Lookups enumerate a snapshot and compare raw address bytes, so
 * Exists, FindByAddress and AddIfNotExist cost one pass each, and AddIfNotExist does not lock, so
 * two threads may both add the same address. Clear drains with TryTake, and ClearWithEvents
 * detaches each device from its manager before draining.
 */
using MelvoTo;
using System.Collections.Concurrent;

namespace Bled112Transport
{
  public sealed class BLEDeviceBlockingList
  {
    public BlockingCollection<BLEDevice> Items { get; private set; }

    public BLEDeviceBlockingList()
    {
      Items = new BlockingCollection<BLEDevice>();
    }

    #region Find tools

    public bool Exists(byte[] address)
    {
      foreach (BLEDevice d in Items)
      {
        if (d.CompareAddress(address)) return true;
      }
      return false;
    }

    public bool Exists(BLEDevice device)
    {
      foreach (BLEDevice d in Items)
      {
        if (d.CompareAddress(device)) return true;
      }
      return false;
    }

    public BLEDevice FindByAddress(byte[] address)
    {
      foreach (BLEDevice d in Items)
      {
        if (d.CompareAddress(address)) return d;
      }
      return null;
    }

    #endregion

    #region List manipulation

    public void Add(BLEDevice device)
    {
      Items.Add(device);
    }

    public bool AddIfNotExist(BLEDevice device)
    {
      if (!this.Exists(device))
      {
        this.Add(device);
        return true;
      }
      return false;
    }

    public void Clear()
    {
      // BlockingCollection has no Clear, so items are taken one at a time until Count reaches
      // zero.
      while(Items.Count > 0)
      {
        BLEDevice removed;
        Items.TryTake(out removed);
      }
    }

    /// <summary>
    /// Unsubscribes each device from its manager's BGLib events; the devices stay in the
    /// collection.
    /// </summary>
    public void ClearEvents()
    {
      foreach (BLEDevice d in Items)
      {
        d.ClearEvents();
      }
    }

    public void ClearWithEvents()
    {
      this.ClearEvents();
      this.Clear();
    }

    #endregion
  }
}
