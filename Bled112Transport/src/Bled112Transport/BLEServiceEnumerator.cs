/*
 * Finds a specific GATT service and its three characteristics on a connected device in two stages
 * driven by BGLib events. First it reads primary service groups over the whole handle range. When
 * that completes with a match, it runs find-information inside that service's handle range.
 * Enumerate blocks on an AutoResetEvent while handlers on the serial thread record handles,
 * advance the stage and finally signal. Handlers are subscribed for one call only and ignore other
 * connections. Error records a port, timeout or disconnect failure.
 */
using System;
using System.Linq;
using Bluegiga;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.Connection;
using MelvoTo;

namespace Bled112Transport
{
    public class BLEServiceEnumerator
    {
        private BLEDevice Device { get; set; }
        public enum ErrorType
        {
            NoError,
            DisconnectError,
            TimeoutError,
            PortError
        }

        /// <summary>
        /// Milliseconds for one wait that covers both stages together.
        /// </summary>
        public const int DiscoveryTimeout = 5000;

        public BLEServiceEnumerator.ErrorType Error { get; private set; }

        private enum DiscoveryStageType
        {
            NotStarted,
            DiscoveringService,
            DiscoveringCharacteristics
        }

        private DiscoveryStageType DiscoveryStage { get; set; }

        /// <summary>
        /// Set once by a handler when the run ends. It is not set between the two stages.
        /// </summary>
        protected System.Threading.AutoResetEvent DiscoveryResetEvent = new System.Threading.AutoResetEvent(false);

        private Boolean ServiceGroupDiscovered { get; set; }
        private UInt16 ServiceStartHandle { get; set; }
        private UInt16 ServiceEndHandle { get; set; }

        private Boolean InitCharacteristicDiscovered { get; set; }
        private Boolean RxCharacteristicDiscovered { get; set; }
        private Boolean TxCharacteristicDiscovered { get; set; }

        /// <summary>
        /// True only when all three characteristics were matched in this run.
        /// </summary>
        public Boolean ServiceDescovered {
          get
          {
            return InitCharacteristicDiscovered && RxCharacteristicDiscovered && TxCharacteristicDiscovered;
          }
        }

        public UInt16 InitCharacteristicHandle { get; private set; }
        public UInt16 TxCharacteristicHandle { get; private set; }
        public UInt16 RXCharacteristicHandle { get; private set; }

        public BLEServiceEnumerator()
        {
        }

        /// <summary>
        /// Returns false without touching the radio when the device is missing, has no manager or
        /// is not connected. In that case Error stays NoError.
        /// </summary>
        public Boolean Enumerate(BLEDevice device)
        {
            Clear();

            Device = device;

            if ((Device == null) || (Device.BLEManager == null) || !Device.Connected)
            {
                return false;
            }

            RegisterHandlers();

            // The stage is set before the request, so the completion event is read as the end of
            // service discovery.
            DiscoveryStage = DiscoveryStageType.DiscoveringService;
            // Handles 1 through 0xffff cover every attribute on the device.
            if (!Device.BLEManager.SendCommand(Device.BLEManager.BGLib.BLECommandATTClientReadByGroupType(Device.ConnectionHandle, 1, 0xffff, UUID.PrimaryServiceUUID)))
            {
                Error = ErrorType.PortError;
                UnregisterHandlers();
                return false;
            }

           if (!DiscoveryResetEvent.WaitOne(DiscoveryTimeout))
             {
               Error = ErrorType.TimeoutError;
               UnregisterHandlers();
               return false;
             }
           UnregisterHandlers();

            // A run that completed but found no matching service, or only some of the
            // characteristics, returns false with Error still NoError.
            return ServiceDescovered;
        }

        /// <summary>
        /// Other services are ignored. If several groups match, the last one's handle range is
        /// used.
        /// </summary>
        private Boolean ProcessServiceGroup(Byte[] uuid, UInt16 start, UInt16 end)
        {
            if (uuid.SequenceEqual(UUID.ServiceUUID))
            {
                ServiceGroupDiscovered = true;
                ServiceStartHandle = start;
                ServiceEndHandle = end;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Found entries that match none of the three UUIDs, such as descriptors, are ignored.
        /// </summary>
        private Boolean ProcessCharacteristic(Byte[] uuid, UInt16 handle)
        {
            if(uuid.SequenceEqual(UUID.InitCharacteristicUUID))
            {
                InitCharacteristicDiscovered = true;
                InitCharacteristicHandle = handle;
                return true;
            }
            else if (uuid.SequenceEqual(UUID.TxCharacteristicUUID))
            {
                TxCharacteristicDiscovered = true;
                TxCharacteristicHandle = handle;
                return true;
            }
            else if (uuid.SequenceEqual(UUID.RxCharacteristicUUID))
            {
                RxCharacteristicDiscovered = true;
                RXCharacteristicHandle = handle;
                return true;
            }
            else
            {
                return false;
            }
        }

        #region Event handlers
        protected void GroupFoundEvent(object sender, GroupFoundEventArgs e)
        {
            // BGLib raises these events for every connection, so those for other connection
            // handles are dropped.
            if ((Device == null) || Device.ConnectionHandle != e.connection)
            {
                return;
            }

            ProcessServiceGroup(e.uuid, e.start, e.end);
        }

        protected void InformationFound(object sender, FindInformationFoundEventArgs e)
        {
            if ((Device == null) || Device.ConnectionHandle != e.connection)
            {
                return;
            }

            ProcessCharacteristic(e.uuid, e.chrhandle);
        }

        protected void OperationComplete(object sender, ProcedureCompletedEventArgs e)
        {
            if ((Device == null) || Device.ConnectionHandle != e.connection)
            {
                return;
            }
            else
            {
                if (DiscoveryStage == DiscoveryStageType.DiscoveringService)
                {
                    // No matching service means there is nothing to search, so the wait ends at
                    // once.
                    if (!ServiceGroupDiscovered)
                    {
                        DiscoveryResetEvent.Set();
                    }
                    else
                    {
                        // Moves to the second stage without signalling, so Enumerate keeps waiting
                        // for the characteristic search to complete.
                        DiscoveryStage = DiscoveryStageType.DiscoveringCharacteristics;
                        if (!Device.BLEManager.SendCommand(Device.BLEManager.BGLib.BLECommandATTClientFindInformation(Device.ConnectionHandle, ServiceStartHandle, ServiceEndHandle)))
                        {
                            Error = ErrorType.PortError;
                            DiscoveryResetEvent.Set();
                        }
                    }
                }
                else if (DiscoveryStage == DiscoveryStageType.DiscoveringCharacteristics)
                {
                    DiscoveryResetEvent.Set();
                }
            }
        }

        /// <summary>
        /// Not filtered by connection handle: any disconnect during a run ends it with
        /// DisconnectError.
        /// </summary>
        protected void DisconnectEvent(object sender, DisconnectedEventArgs e)
        {
            Error = ErrorType.DisconnectError;
            DiscoveryResetEvent.Set();
        }
        #endregion

        /// <summary>
        /// Resets everything at the start of each run, so handles from a previous device never
        /// carry over.
        /// </summary>
        private void Clear()
        {
            Device = null;
            DiscoveryStage = DiscoveryStageType.NotStarted;
            ServiceGroupDiscovered = false;
            ServiceStartHandle = 0;
            ServiceEndHandle = 0;
            InitCharacteristicDiscovered = false;
            RxCharacteristicDiscovered = false;
            TxCharacteristicDiscovered = false;
            InitCharacteristicHandle = 0;
            TxCharacteristicHandle = 0;
            RXCharacteristicHandle = 0;
            Error = ErrorType.NoError;
        }

        private void RegisterHandlers()
        {
            Device.BLEManager.BGLib.BLEEventATTClientGroupFound += new Bluegiga.BLE.Events.ATTClient.GroupFoundEventHandler(GroupFoundEvent);
            Device.BLEManager.BGLib.BLEEventATTClientFindInformationFound += new Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventHandler(InformationFound);
            Device.BLEManager.BGLib.BLEEventATTClientProcedureCompleted += new Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventHandler(OperationComplete);
            Device.BLEManager.BGLib.BLEEventConnectionDisconnected += new Bluegiga.BLE.Events.Connection.DisconnectedEventHandler(DisconnectEvent);
        }

        /// <summary>
        /// Removal with new delegate instances works because delegate equality compares the target
        /// and method.
        /// </summary>
        private void UnregisterHandlers()
        {
            Device.BLEManager.BGLib.BLEEventATTClientGroupFound -= new Bluegiga.BLE.Events.ATTClient.GroupFoundEventHandler(GroupFoundEvent);
            Device.BLEManager.BGLib.BLEEventATTClientFindInformationFound -= new Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventHandler(InformationFound);
            Device.BLEManager.BGLib.BLEEventATTClientProcedureCompleted -= new Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventHandler(OperationComplete);
            Device.BLEManager.BGLib.BLEEventConnectionDisconnected -= new Bluegiga.BLE.Events.Connection.DisconnectedEventHandler(DisconnectEvent);
        }

    }
}
