/*
 * Represents one BLE peripheral reached through a BLEManager, and turns the BGLib command/event
 * exchange into blocking calls. Each operation raises a wait flag, sends a BGLib command through
 * the manager, and blocks on an AutoResetEvent for up to OperationTimeout milliseconds. The BGLib
 * handlers subscribed in the constructor match incoming events to this device by address or
 * connection handle, store any result, and signal the event only while the matching flag is
 * raised. Connection state sits behind one lock, and display properties raise PropertyChanged for
 * data binding. After ClearEvents or Dispose the manager is gone and the connect, read and write
 * methods return false.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using MelvoTo;

namespace Bled112Transport
{
  #region Event Arguments

  public sealed class BLEDeviceEventArgs : EventArgs
  {
    public BLEDevice Device { get; private set; }

    public BLEDeviceEventArgs(BLEDevice device)
    {
      this.Device = device;
    }
  }

  /// <summary>
  /// Carries the handle and raw value of every attribute value event on this device's connection,
  /// whether or not a read was waiting for it.
  /// </summary>
  public sealed class BLEDeviceAttributeReadedEventArgs : EventArgs
  {
    public BLEDevice Device { get; private set; }
    public ushort AttributeHandle { get; private set; }
    public byte[] Data { get; private set; }

    public BLEDeviceAttributeReadedEventArgs(BLEDevice device, ushort attributeHandle, byte[] data)
    {
      this.Device = device;
      this.AttributeHandle = attributeHandle;
      this.Data = data;
    }
  }

  #endregion

  public class BLEDevice : INotifyPropertyChanged, IDisposable
  {
    public event PropertyChangedEventHandler PropertyChanged;
    public event EventHandler<BLEDeviceEventArgs> DeviceConnectedEvent;
    public event EventHandler<BLEDeviceEventArgs> DeviceDisconnectedEvent;
    public event EventHandler<BLEDeviceEventArgs> DeviceConnectionChangedEvent;
    public event EventHandler<BLEDeviceEventArgs> DeviceAppearedEvent;
    public event EventHandler<BLEDeviceAttributeReadedEventArgs> DeviceAttributeReadedEvent;

    /// <summary>
    /// Null after ClearEvents; each operation checks it first and fails with false.
    /// </summary>
    public BLEManager BLEManager { get; protected set; }
    protected BLEDeviceRSSI RSSILogic { get; set; }
    public NumericVersion MinSupportedFlasherVersion { get; set; }

    #region Status & information properties
    public NumericVersion NRFVersion
    {
      get
      {
        return _NRFVersion;
      }
      set
      {
        _NRFVersion = value;
        NotifyPropertyChanged("NRFVersion");
      }
    }
    protected NumericVersion _NRFVersion;
    public DeviceType DeviceType { get; internal set; }

    public byte[] AddressData { get; protected set; }
    public string AddressString { get; protected set; }
    public string Name
    {
      get
      {
        return _Name;
      }
      protected internal set
      {
        _Name = value;
        // DisplayName is built from Name by ToString, so a name change is announced under
        // DisplayName.
        NotifyPropertyChanged("DisplayName");
      }
    }
    protected string _Name;

    public string DisplayName
    {
      get
      {
        return this.ToString();
      }
    }

    public string FirmwareDescription
    {
      get
      {
        return _FirmwareDescription;
      }
      set
      {
        _FirmwareDescription = value;
        NotifyPropertyChanged("FirmwareDescription");
      }
    }
    protected string _FirmwareDescription;

    public bool BootloaderMode { get; internal set; }
    public bool InformationReceived { get; internal set; }

    /// <summary>
    /// These stay false and 0 until DiscoverService succeeds; InitUART, WriteTx and ReadRx use the
    /// handles as they stand.
    /// </summary>
    public bool ServiceDescovered { get; private set; }
    public ushort InitCharacteristicHandle { get; private set; }
    public ushort TxCharacteristicHandle { get; private set; }
    public ushort RXCharacteristicHandle { get; private set; }

    public sbyte RSSI
    {
      get
      {
        return _RSSI;
      }
      protected set
      {
        // Only a real change notifies, so repeated equal readings raise no events.
        if (_RSSI != value)
        {
          sbyte oldRSSI = _RSSI;
          _RSSI = value;
          NotifyPropertyChanged("DisplayRSSI");
          // A move away from the offline marker means the device has come back, so
          // DeviceAppearedEvent fires after the display update.
          if (oldRSSI == Bled112Transport.RSSI.Offline) DeviceAppearedEvent.SafeInvoke(this, new BLEDeviceEventArgs(this));
        }
      }
    }
    protected sbyte _RSSI;

    public bool Online
    {
      get
      {
        return _RSSI != Bled112Transport.RSSI.Offline;
      }
    }
    public string DisplayRSSI
    {
      get
      {
        if (!this.Online) return "offline";
        return this.RSSI.ToString();
      }
    }

    public void UpdateRSSI(sbyte rssi)
    {
      // RSSI changes only when the averaging object reports that its averaged value should be
      // shown.
      if (RSSILogic.UpdateRSSI(rssi))
        this.RSSI = RSSILogic.AveragedRSSI;
    }

    public bool Connected
    {
      get
      {
        // Read by the caller's thread and written by the BGLib event handlers, so both accessors
        // take the same lock.
        lock (_StatusLockObject)
          return _Connected;
      }
      protected set
      {
        lock (_StatusLockObject)
          _Connected = value;
      }
    }
    protected bool _Connected;

    public byte ConnectionHandle
    {
      get
      {
        lock (_StatusLockObject)
          return _ConnectionHandle;
      }
      protected set
      {
        lock (_StatusLockObject)
          _ConnectionHandle = value;
      }
    }
    protected byte _ConnectionHandle;

    #endregion

    /// <summary>
    /// Milliseconds, as passed to WaitHandle.WaitOne.
    /// </summary>
    public const int DefaultOperationTimeout = 300;
    public int OperationTimeout { get; set; }

    /// <summary>
    /// Stored by ATTValueReaded only while a read is pending; the read methods return it even on
    /// timeout, when it may be null or an older value, so callers must check the returned bool.
    /// </summary>
    public byte[] LastReadedAttibuteData { get; private set; }

    /// <summary>
    /// Copies address, name and RSSI into a new device bound to another manager; that device
    /// subscribes to the manager's events itself.
    /// </summary>
    public BLEDevice(BLEDevice device, BLEManager manager) : this(device.AddressData, device.Name, device.RSSI, manager)
    {
    }

    #region Connection & operating stuff

    protected readonly object _StatusLockObject = new object();

    /// <summary>
    /// Each event pairs with the flag below it: a handler signals the event only if the flag is
    /// raised, so events arriving with no caller waiting do not leave a signal behind.
    /// </summary>
    protected AutoResetEvent _ConnectResetEvent = new AutoResetEvent(false);
    protected AutoResetEvent _DisconnectResetEvent = new AutoResetEvent(false);
    protected AutoResetEvent _WriteResetEvent = new AutoResetEvent(false);
    protected AutoResetEvent _ReadResetEvent = new AutoResetEvent(false);

    protected ThreadSafeFlag _WaitForConnect = new ThreadSafeFlag(false);
    protected ThreadSafeFlag _WaitForDisconect = new ThreadSafeFlag(false);
    protected ThreadSafeFlag _WaitForWrite = new ThreadSafeFlag(false);
    protected ThreadSafeFlag _WaitForRead = new ThreadSafeFlag(false);

    #endregion

    public BLEDevice(byte[] address, string name, sbyte rssi, BLEManager manager)
    {
      // Cloned so later changes to the caller's array cannot alter the address used for matching.
      AddressData = (byte[])address.Clone();
      AddressString = BuildDeviceAddressString(address);
      Name = name;
      _NRFVersion = new NumericVersion(1, 0);
      MinSupportedFlasherVersion = new NumericVersion(1, 0);
      BLEManager = manager;
      // Set before RSSILogic exists; the setter does not use it.
      this.RSSI = rssi;
      RSSILogic = new BLEDeviceRSSI(rssi);
      // The averaging object can also push a new value on its own, which goes through the RSSI
      // setter and its events.
      RSSILogic.RSSIUpdated += (object sender, BLEDeviceRSSIUpdatedEventArgs e) => { this.RSSI = e.RSSI; };

      InformationReceived = false;
      BootloaderMode = false;

      ServiceDescovered = false;
      InitCharacteristicHandle = 0;
      TxCharacteristicHandle = 0;
      RXCharacteristicHandle = 0;

      Connected = false;
      ConnectionHandle = 0;

      OperationTimeout = DefaultOperationTimeout;

      // Without a manager the device has no BGLib events and all operations fail.
      if (BLEManager != null)
      {
        BLEManager.BGLib.BLEEventConnectionDisconnected += new Bluegiga.BLE.Events.Connection.DisconnectedEventHandler(DisconnectEvent);
        BLEManager.BGLib.BLEEventConnectionStatus += new Bluegiga.BLE.Events.Connection.StatusEventHandler(GAPConnectionStatus);
        BLEManager.BGLib.BLEEventATTClientAttributeValue += new Bluegiga.BLE.Events.ATTClient.AttributeValueEventHandler(ATTValueReaded);
        BLEManager.BGLib.BLEEventATTClientProcedureCompleted += new Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventHandler(ATTProcedureCompleted);
      }
    }

    /// <summary>
    /// ClearEvents does nothing if Dispose already ran, because BLEManager is then null.
    /// </summary>
    ~BLEDevice()
    {
      ClearEvents();
    }

    public void ClearEvents()
    {
      if (BLEManager != null)
      {
        // Removal works with new delegate instances because delegates compare equal by target and
        // method.
        BLEManager.BGLib.BLEEventConnectionDisconnected -= new Bluegiga.BLE.Events.Connection.DisconnectedEventHandler(DisconnectEvent);
        BLEManager.BGLib.BLEEventConnectionStatus -= new Bluegiga.BLE.Events.Connection.StatusEventHandler(GAPConnectionStatus);
        BLEManager.BGLib.BLEEventATTClientAttributeValue -= new Bluegiga.BLE.Events.ATTClient.AttributeValueEventHandler(ATTValueReaded);
        BLEManager.BGLib.BLEEventATTClientProcedureCompleted -= new Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventHandler(ATTProcedureCompleted);
        this.BLEManager = null;
      }
    }

    #region Working with connection

    /// <summary>
    /// Returns true at once if already connected. Otherwise returns true only if
    /// GAPConnectionStatus reported this address within OperationTimeout; the flag is lowered on
    /// every path.
    /// </summary>
    public bool Connect(UInt16 conn_interval_min, UInt16 conn_interval_max, UInt16 timeout, UInt16 latency)
    {
      if (BLEManager == null) return false;
      if (Connected) return true;

      _WaitForConnect.Set();

      if (!BLEManager.SendCommand(BLEManager.BGLib.BLECommandGAPConnectDirect(AddressData, 1, conn_interval_min, conn_interval_max, timeout, latency)))
      {
        _WaitForConnect.Reset();
        return false;
      }
      bool replyReceived = _ConnectResetEvent.WaitOne(OperationTimeout);

      _WaitForConnect.Reset();

      return replyReceived;
    }

    /// <summary>
    /// Mirror of Connect: waits for DisconnectEvent on the current connection handle; true at once
    /// if not connected.
    /// </summary>
    public bool Disconnect()
    {
      if (BLEManager == null) return false;
      if (!Connected) return true;

      _WaitForDisconect.Set();

      if (!BLEManager.SendCommand(BLEManager.BGLib.BLECommandConnectionDisconnect(ConnectionHandle)))
      {
        _WaitForDisconect.Reset();
        return false;
      }
      bool replyReceived = _DisconnectResetEvent.WaitOne(OperationTimeout);

      _WaitForDisconect.Reset();

      return replyReceived;
    }

    /// <summary>
    /// Sends the GAP end-procedure command without waiting; true only means the command was sent.
    /// </summary>
    public bool StopConnectionProcedure()
    {
      if (BLEManager == null) return false;

      return BLEManager.SendCommand(BLEManager.BGLib.BLECommandGAPEndProcedure());
    }

    /// <summary>
    /// Waits for ATTProcedureCompleted on this connection; true means the write completed within
    /// OperationTimeout.
    /// </summary>
    public bool WriteAttribute(ushort attribute_handle, byte[] data)
    {
      if (BLEManager == null) return false;
      if (!Connected) return false;

      _WaitForWrite.Value = true;

      if (!BLEManager.SendCommand(BLEManager.BGLib.BLECommandATTClientAttributeWrite(ConnectionHandle, attribute_handle, data)))
      {
        _WaitForWrite.Value = false;
        return false;
      }
      bool replyReceived = _WriteResetEvent.WaitOne(OperationTimeout);

      _WaitForWrite.Value = false;

      return replyReceived;
    }

    /// <summary>
    /// Both flags are raised so the completion and the value are both caught, but only the value
    /// event is awaited.
    /// </summary>
    public bool WriteAttributeAndWaitForNotification(ushort attribute_handle, byte[] data, out byte[] value)
    {
      value = null;
      if (BLEManager == null) return false;
      if (!Connected) return false;

      _WaitForWrite.Value = true;
      _WaitForRead.Value = true;

      if (!BLEManager.SendCommand(BLEManager.BGLib.BLECommandATTClientAttributeWrite(ConnectionHandle, attribute_handle, data)))
      {
        _WaitForWrite.Value = false;
        _WaitForRead.Value = false;

        return false;
      }
      bool replyReceived = _ReadResetEvent.WaitOne(OperationTimeout);

      _WaitForWrite.Value = false;
      _WaitForRead.Value = false;
      // The write completion may have been signalled with nobody waiting; clearing it keeps a
      // later WriteAttribute from returning at once on this stale signal.
      _WriteResetEvent.Reset();

      value = this.LastReadedAttibuteData;
      return replyReceived;
    }

    /// <summary>
    /// Write without response: nothing is awaited, so true only means the command was sent.
    /// </summary>
    public bool WriteCommand(ushort attribute_handle, byte[] data)
    {
      if (BLEManager == null) return false;
      if (!Connected) return false;

      if (!BLEManager.SendCommand(BLEManager.BGLib.BLECommandATTClientWriteCommand(ConnectionHandle, attribute_handle, data))) return false;

      return true;
    }

    public bool ReadAttribute(ushort attribute_handle, out byte[] value)
    {
      value = null;

      if (BLEManager == null) return false;
      if (!Connected) return false;

      _WaitForRead.Value = true;
      if (!BLEManager.SendCommand(BLEManager.BGLib.BLECommandATTClientReadByHandle(ConnectionHandle, attribute_handle)))
      {
        _WaitForRead.Value = false;
        return false;
      }
      // Completed by ATTValueReaded, which stores the value and lowers the flag before signalling.
      bool replyReceived = _ReadResetEvent.WaitOne(OperationTimeout);
      _WaitForRead.Value = false;

      value = this.LastReadedAttibuteData;

      return replyReceived;
    }

    /// <summary>
    /// Sends nothing; waits for the next attribute value on the connection, such as a notification,
    /// whatever its handle.
    /// </summary>
    public bool ReadAttributeNotification(ushort attribute_handle, out byte[] value)
    {
      value = null;

      if (BLEManager == null) return false;
      if (!Connected) return false;

      _WaitForRead.Value = true;
      bool replyReceived = _ReadResetEvent.WaitOne(OperationTimeout);
      _WaitForRead.Value = false;

      value = this.LastReadedAttibuteData;

      return replyReceived;
    }

    /// <summary>
    /// Polling alternative to ReadAttributeNotification: raise the flag, send a command elsewhere,
    /// then poll ReplyHasBeenReceived and finish with ResetWaitForReply.
    /// </summary>
    public void StartWaitForReply()
    {
      _WaitForRead.Value = true;
    }

    public bool ReplyHasBeenReceived()
    {
      // True only after ATTValueReaded has lowered the flag and signalled; WaitOne(0) consumes the
      // signal, so a second call returns false.
      return !_WaitForRead.Value && _ReadResetEvent.WaitOne(0);
    }

    public void ResetWaitForReply()
    {
      _WaitForRead.Value = false;
    }

    #endregion

    #region Working with service

    /// <summary>
    /// Handles are copied only when enumeration succeeds, leaving earlier values otherwise; the
    /// enumerator's error is returned in both cases.
    /// </summary>
    public bool DiscoverService(out BLEServiceEnumerator.ErrorType error)
    {
      BLEServiceEnumerator enumerator = new BLEServiceEnumerator();
      this.ServiceDescovered = enumerator.Enumerate(this);

      if (this.ServiceDescovered)
      {
        this.InitCharacteristicHandle = enumerator.InitCharacteristicHandle;
        this.RXCharacteristicHandle = enumerator.RXCharacteristicHandle;
        this.TxCharacteristicHandle = enumerator.TxCharacteristicHandle;
      }

      error = enumerator.Error;
      return this.ServiceDescovered;
    }

    /// <summary>
    /// Writes a fixed two-byte value to the handle found by DiscoverService and waits like
    /// WriteAttribute.
    /// </summary>
    public bool InitUART()
    {
      return WriteAttribute(this.InitCharacteristicHandle, new byte[] { 0x01, 0 });
    }

    public bool WriteTx(byte[] data)
    {
      return WriteAttribute(this.TxCharacteristicHandle, data);
    }

    public bool ReadRx(out byte[] value)
    {
      return ReadAttribute(this.RXCharacteristicHandle, out value);
    }

    public bool ReadRxNotification(out byte[] value)
    {
      return ReadAttributeNotification(this.RXCharacteristicHandle, out value);
    }

    #endregion

    #region Event Handlers

    protected void GAPConnectionStatus(object sender, Bluegiga.BLE.Events.Connection.StatusEventArgs e)
    {
      // Matched by address because no connection handle is known yet; the handle from this event
      // is then used by every later match.
      if (e.address.SequenceEqual(this.AddressData))
      {
        this.ConnectionHandle = e.connection;
        this.Connected = true;
        if (_WaitForConnect.Value) _ConnectResetEvent.Set();
        this.DeviceConnectedEvent.SafeInvoke(this, new BLEDeviceEventArgs(this));
        this.DeviceConnectionChangedEvent.SafeInvoke(this, new BLEDeviceEventArgs(this));
      }
    }

    protected void DisconnectEvent(object sender, Bluegiga.BLE.Events.Connection.DisconnectedEventArgs e)
    {
      // Matched by handle; the handle is reset to 0 before the flag check so waiters see the
      // disconnected state.
      if (this.Connected && this.ConnectionHandle == e.connection)
      {
        this.ConnectionHandle = 0;
        this.Connected = false;
        if (_WaitForDisconect.Value) _DisconnectResetEvent.Set();
        this.DeviceDisconnectedEvent.SafeInvoke(this, new BLEDeviceEventArgs(this));
        this.DeviceConnectionChangedEvent.SafeInvoke(this, new BLEDeviceEventArgs(this));
      }
    }

    protected void ATTValueReaded(object sender, Bluegiga.BLE.Events.ATTClient.AttributeValueEventArgs e)
    {
      if (this.Connected && this.ConnectionHandle == e.connection)
      {
        // Only a pending read takes the value; lowering the flag first lets ReplyHasBeenReceived
        // see a finished read.
        if (_WaitForRead.Value)
        {
          this.LastReadedAttibuteData = e.value;
          _WaitForRead.Value = false;
          _ReadResetEvent.Set();
        }
        // Raised for every value on this connection, including ones no read was waiting for.
        this.DeviceAttributeReadedEvent.SafeInvoke(this, new BLEDeviceAttributeReadedEventArgs(this, e.atthandle, e.value));
      }
    }

    protected void ATTProcedureCompleted(object sender, Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventArgs e)
    {
      // Ignored unless a write is pending, so stray completions leave no signal.
      if (this.Connected && this.ConnectionHandle == e.connection && _WaitForWrite.Value)
      {
        _WriteResetEvent.Set();
      }
    }

    protected void NotifyPropertyChanged(string info)
    {
      PropertyChanged.SafeInvoke(this, new PropertyChangedEventArgs(info));
    }

    #endregion

    #region Utils

    /// <summary>
    /// Empty name gives the bare address; a name that DeviceNameChecker accepts stands alone;
    /// otherwise "Name (aa:bb:...)".
    /// </summary>
    public override string ToString()
    {
      if (this.Name == "") return this.AddressString;
      if (DeviceNameChecker.ContainSerial(this)) return this.Name;
      return string.Format("{0} ({1})", this.Name, this.AddressString);
    }

    public bool CompareAddress(byte[] address)
    {
      return this.AddressData.SequenceEqual(address);
    }
    public bool CompareAddress(BLEDevice device)
    {
      return this.CompareAddress(device.AddressData);
    }

    /// <summary>
    /// Bytes are written in reverse order, each as two lowercase hex digits followed by a colon;
    /// {01,02,03,04,05,06} gives "06:05:04:03:02:01". Capacity 6*3-1 = 17 fits that.
    /// </summary>
    private string BuildDeviceAddressString(byte[] data)
    {
      if (data == null || data.Length == 0) return "";

      StringBuilder hex = new StringBuilder(data.Length * 3 - 1);
      foreach (byte b in data.Reverse())
        hex.AppendFormat("{0:x2}:", b);

      // Drops the trailing colon; the empty case returns earlier, so there is always one to drop.
      return hex.Remove(hex.Length - 1, 1).ToString();
    }

    #endregion 

    #region IDisposable members

    /// <summary>
    /// Stops the averaging object, then detaches from the manager; afterwards operations return
    /// false.
    /// </summary>
    public void Dispose()
    {
      this.RSSILogic.Dispose();
      ClearEvents();
    }

    #endregion
  }
}
