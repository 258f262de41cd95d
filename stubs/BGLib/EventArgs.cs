/*
 * Stand-in for part of Bluegiga's BGLib (not served by any registry): the event argument classes
 * that the delegate files under Bled112Transport/src/Bluegiga name and nothing here raises. They carry
 * no data. The events the program uses are in BGLib.cs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
	/// <summary>
	/// In Bluegiga's BGLib, these classes hold the event's or response's fields and take them in
	/// their constructor. Here each has only the implicit parameterless constructor, so no value
	/// can be passed in or read out.
	/// </summary>
	public class AttributeFoundEventArgs : global::System.EventArgs { }
	public class IndicatedEventArgs : global::System.EventArgs { }
	public class ReadMultipleResponseEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Events.Attributes
{
	public class StatusEventArgs : global::System.EventArgs { }
	public class UserReadRequestEventArgs : global::System.EventArgs { }
	public class ValueEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Events.Connection
{
	public class FeatureIndEventArgs : global::System.EventArgs { }
	public class RawRXEventArgs : global::System.EventArgs { }
	public class VersionIndEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Events.DFU
{
	public class BootEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Events.Flash
{
	public class PSKeyEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Events.GAP
{
	public class ModeChangedEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Events.Hardware
{
	public class ADCResultEventArgs : global::System.EventArgs { }
	public class AnalogComparatorStatusEventArgs : global::System.EventArgs { }
	public class IOPortStatusEventArgs : global::System.EventArgs { }
	public class SoftTimerEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Events.SM
{
	public class BondStatusEventArgs : global::System.EventArgs { }
	public class BondingFailEventArgs : global::System.EventArgs { }
	public class PasskeyDisplayEventArgs : global::System.EventArgs { }
	public class PasskeyRequestEventArgs : global::System.EventArgs { }
	public class SMPDataEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Events.System
{
	public class BootEventArgs : global::System.EventArgs { }
	public class DebugEventArgs : global::System.EventArgs { }
	public class EndpointWatermarkRXEventArgs : global::System.EventArgs { }
	public class EndpointWatermarkTXEventArgs : global::System.EventArgs { }
	public class NoLicenseKeyEventArgs : global::System.EventArgs { }
	public class ProtocolErrorEventArgs : global::System.EventArgs { }
	public class ScriptFailureEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.ATTClient
{
	public class AttributeWriteEventArgs : global::System.EventArgs { }
	public class ExecuteWriteEventArgs : global::System.EventArgs { }
	public class FindByTypeValueEventArgs : global::System.EventArgs { }
	public class FindInformationEventArgs : global::System.EventArgs { }
	public class IndicateConfirmEventArgs : global::System.EventArgs { }
	public class PrepareWriteEventArgs : global::System.EventArgs { }
	public class ReadByGroupTypeEventArgs : global::System.EventArgs { }
	public class ReadByHandleEventArgs : global::System.EventArgs { }
	public class ReadByTypeEventArgs : global::System.EventArgs { }
	public class ReadLongEventArgs : global::System.EventArgs { }
	public class ReadMultipleEventArgs : global::System.EventArgs { }
	public class WriteCommandEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.Attributes
{
	public class ReadEventArgs : global::System.EventArgs { }
	public class ReadTypeEventArgs : global::System.EventArgs { }
	public class SendEventArgs : global::System.EventArgs { }
	public class UserReadResponseEventArgs : global::System.EventArgs { }
	public class UserWriteResponseEventArgs : global::System.EventArgs { }
	public class WriteEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.Connection
{
	public class ChannelMapGetEventArgs : global::System.EventArgs { }
	public class ChannelMapSetEventArgs : global::System.EventArgs { }
	public class DisconnectEventArgs : global::System.EventArgs { }
	public class FeaturesGetEventArgs : global::System.EventArgs { }
	public class GetRssiEventArgs : global::System.EventArgs { }
	public class GetStatusEventArgs : global::System.EventArgs { }
	public class RawTXEventArgs : global::System.EventArgs { }
	public class UpdateEventArgs : global::System.EventArgs { }
	public class VersionUpdateEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.DFU
{
	public class FlashSetAddressEventArgs : global::System.EventArgs { }
	public class FlashUploadEventArgs : global::System.EventArgs { }
	public class FlashUploadFinishEventArgs : global::System.EventArgs { }
	public class ResetEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.Flash
{
	public class ErasePageEventArgs : global::System.EventArgs { }
	public class PSDefragEventArgs : global::System.EventArgs { }
	public class PSDumpEventArgs : global::System.EventArgs { }
	public class PSEraseAllEventArgs : global::System.EventArgs { }
	public class PSEraseEventArgs : global::System.EventArgs { }
	public class PSLoadEventArgs : global::System.EventArgs { }
	public class PSSaveEventArgs : global::System.EventArgs { }
	public class ReadDataEventArgs : global::System.EventArgs { }
	public class WriteDataEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.GAP
{
	public class ConnectDirectEventArgs : global::System.EventArgs { }
	public class ConnectSelectiveEventArgs : global::System.EventArgs { }
	public class DiscoverEventArgs : global::System.EventArgs { }
	public class EndProcedureEventArgs : global::System.EventArgs { }
	public class SetAdvDataEventArgs : global::System.EventArgs { }
	public class SetAdvParametersEventArgs : global::System.EventArgs { }
	public class SetDirectedConnectableModeEventArgs : global::System.EventArgs { }
	public class SetFilteringEventArgs : global::System.EventArgs { }
	public class SetModeEventArgs : global::System.EventArgs { }
	public class SetPrivacyFlagsEventArgs : global::System.EventArgs { }
	public class SetScanParametersEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.Hardware
{
	public class ADCReadEventArgs : global::System.EventArgs { }
	public class AnalogComparatorConfigIrqEventArgs : global::System.EventArgs { }
	public class AnalogComparatorEnableEventArgs : global::System.EventArgs { }
	public class AnalogComparatorReadEventArgs : global::System.EventArgs { }
	public class I2CReadEventArgs : global::System.EventArgs { }
	public class I2CWriteEventArgs : global::System.EventArgs { }
	public class IOPortConfigDirectionEventArgs : global::System.EventArgs { }
	public class IOPortConfigFunctionEventArgs : global::System.EventArgs { }
	public class IOPortConfigIrqEventArgs : global::System.EventArgs { }
	public class IOPortConfigPullEventArgs : global::System.EventArgs { }
	public class IOPortIrqDirectionEventArgs : global::System.EventArgs { }
	public class IOPortIrqEnableEventArgs : global::System.EventArgs { }
	public class IOPortReadEventArgs : global::System.EventArgs { }
	public class IOPortWriteEventArgs : global::System.EventArgs { }
	public class SPIConfigEventArgs : global::System.EventArgs { }
	public class SPITransferEventArgs : global::System.EventArgs { }
	public class SetRxgainEventArgs : global::System.EventArgs { }
	public class SetSoftTimerEventArgs : global::System.EventArgs { }
	public class SetTxpowerEventArgs : global::System.EventArgs { }
	public class TimerComparatorEventArgs : global::System.EventArgs { }
	public class UsbEnableEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.SM
{
	public class DeleteBondingEventArgs : global::System.EventArgs { }
	public class EncryptStartEventArgs : global::System.EventArgs { }
	public class GetBondsEventArgs : global::System.EventArgs { }
	public class PasskeyEntryEventArgs : global::System.EventArgs { }
	public class SetBondableModeEventArgs : global::System.EventArgs { }
	public class SetOobDataEventArgs : global::System.EventArgs { }
	public class SetParametersEventArgs : global::System.EventArgs { }
	public class WhitelistBondsEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.System
{
	public class AddressGetEventArgs : global::System.EventArgs { }
	public class AesDecryptEventArgs : global::System.EventArgs { }
	public class AesEncryptEventArgs : global::System.EventArgs { }
	public class AesSetkeyEventArgs : global::System.EventArgs { }
	public class EndpointRXEventArgs : global::System.EventArgs { }
	public class EndpointSetWatermarksEventArgs : global::System.EventArgs { }
	public class EndpointTXEventArgs : global::System.EventArgs { }
	public class GetConnectionsEventArgs : global::System.EventArgs { }
	public class GetCountersEventArgs : global::System.EventArgs { }
	public class GetInfoEventArgs : global::System.EventArgs { }
	public class HelloEventArgs : global::System.EventArgs { }
	public class ReadMemoryEventArgs : global::System.EventArgs { }
	public class RegReadEventArgs : global::System.EventArgs { }
	public class RegWriteEventArgs : global::System.EventArgs { }
	public class ResetEventArgs : global::System.EventArgs { }
	public class WhitelistAppendEventArgs : global::System.EventArgs { }
	public class WhitelistClearEventArgs : global::System.EventArgs { }
	public class WhitelistRemoveEventArgs : global::System.EventArgs { }
}

namespace Bluegiga.BLE.Responses.Test
{
	public class ChannelModeEventArgs : global::System.EventArgs { }
	public class DebugEventArgs : global::System.EventArgs { }
	public class GetChannelMapEventArgs : global::System.EventArgs { }
	public class PHYEndEventArgs : global::System.EventArgs { }
	public class PHYRXEventArgs : global::System.EventArgs { }
	public class PHYResetEventArgs : global::System.EventArgs { }
	public class PHYTXEventArgs : global::System.EventArgs { }
}
