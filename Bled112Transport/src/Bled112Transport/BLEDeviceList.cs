/*
 * Holds discovered devices in a plain List, newest first, with lookup by raw address bytes.
 * Nothing here locks, so callers on more than one thread must synchronise themselves.
 * ClearWithEvents detaches every device from its manager before emptying the list.
 */
using MelvoTo;
using System.Collections.Generic;

namespace Bled112Transport
{
  public sealed class BLEDeviceList
  {
    public List<BLEDevice> Items { get; private set; }

    public BLEDeviceList()
    {
      Items = new List<BLEDevice>();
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
        // Compares by address bytes, so a different instance with the same address counts as
        // present.
        if (d.CompareAddress(device.AddressData)) return true;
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
      // Inserting at index 0 keeps the most recently added device first, at a cost that grows with
      // list size.
      Items.Insert(0, device);
    }

    /// <summary>
    /// Returns false and leaves the list unchanged when a device with the same address is already
    /// present.
    /// </summary>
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
      Items.Clear();
    }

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
