/*
 * Drives a flasher device over a BLE link. Each public operation makes sure the link is up through
 * Reconnect, encodes a command object with UARTEmulatorCommandEncoder, sends it with
 * Device.WriteTx, then polls ReceiveReplyData until a complete unstuffed reply arrives or
 * ReplyTimeout passes, and hands those bytes to the matching reply parser. A null parse result
 * covers a timeout, a malformed frame and a reply from the wrong node or for the wrong command
 * alike, and each failing step logs its own message through LogEvent before the method returns
 * false. Whenever Reconnect has to open a new link it also sends the protocol version handshake,
 * so the first command after a disconnect is preceded by SetProtocolVersion. Flash blocks are sent
 * without waiting for a reply; their acknowledgment is collected separately through
 * CanProcessNextCommand by command index.
 */
using System;
using MelvoTo;
using HexLib;
using Strings = Bled112Transport.Resources.Strings;

namespace Bled112Transport
{
    public sealed class IGLARFClient
    {
        /// <summary>
        /// Milliseconds that ReceiveReplyData keeps polling for one reply when the shorter
        /// constructors are used.
        /// </summary>
        public const int DefaultReplyTimeout = 1000;
        /// <summary>
        /// Milliseconds slept between two polls; with both defaults a reply wait makes about ten
        /// read attempts (1000 / 100).
        /// </summary>
        public const int DefaultPauseBetweenReplyCheck = 100;

        /// <summary>
        /// Receives every diagnostic line written through Log, including the length and hex dump of
        /// each raw incoming notification.
        /// </summary>
        public event EventHandler<MessageEventArgs> LogEvent;

        /// <summary>
        /// Клиент для работы с флешером
        /// </summary>
        public BLEDevice Device { get; set; }

        /// <summary>
        /// Установить версию флешера
        /// </summary>
        public NumericVersion FlasherVersion { get; set; }

        /// <summary>
        /// Таймаут ответа в миллисекундах
        /// </summary>
        public int ReplyTimeout { get; set; }

        /// <summary>
        /// Пауза между проверками на наличие ответа в миллисекундах
        /// </summary>
		public int PauseBetweenCheck { get; set; }

        /// <summary>
        /// Leaves Device null, so every operation returns false, without logging, until Device is
        /// assigned.
        /// </summary>
        public IGLARFClient() : this(null, null) { }
        /// <summary>
        /// Uses the 1000 ms reply timeout and the 100 ms polling pause declared above.
        /// </summary>
        public IGLARFClient(BLEDevice device, NumericVersion FlasherVersion) : this(device, FlasherVersion, DefaultReplyTimeout, DefaultPauseBetweenReplyCheck) { }
        public IGLARFClient(BLEDevice device, NumericVersion flasherVersion,
                                            int replyTimeout, int pauseBetweenCheck)
        {
            this.Device = device;
            this.FlasherVersion = flasherVersion;
            this.ReplyTimeout = replyTimeout;
            this.PauseBetweenCheck = pauseBetweenCheck;
        }

		/// <summary>
		/// Получить версию прошивки STM
		/// </summary>
		/// <returns>Успешность операции</returns>
		public bool GetSTMVersion(out STMFirmwareVersion version)
        {
            version = null;
            IGLARFGetVersionReply reply = GetVersion(IGLARFGetVersionCommandTarget.STMFirmware);
            if (reply == null) return false;
            // This may be null while the method still returns true: a 6-byte reply or an
            // unparsable version leaves STMFirmwareVersion unset, and the log line then shows
            // "n/a" through reply.Version.
            version = reply.STMFirmwareVersion;
            Log(string.Format(Strings.IGLARFClient.VersionSTM1, reply.Version));
            return true;
        }

		/// <summary>
		/// Получить версию бутлоадера STM
		/// </summary>
		/// <returns>Успешность операции</returns>
		public bool GetBootloaderVersion(out NumericVersion version)
        {
            version = null;
            IGLARFGetVersionReply reply = GetVersion(IGLARFGetVersionCommandTarget.STMBootloader);
            if (reply == null) return false;
            // Null when the version bytes could not be parsed; the method still returns true and
            // the log shows "n/a".
            version = reply.NumericVersion;
            Log(string.Format(Strings.IGLARFClient.VersionBootloader1, reply.Version));
            return true;
        }

		/// <summary>
		/// Получить версию прошивки NRF
		/// </summary>
		/// <returns>Успешность операции</returns>
		public bool GetNRFVersion(out NumericVersion version)
        {
            version = null;
            IGLARFGetVersionReply reply = GetVersion(IGLARFGetVersionCommandTarget.NRFFirmware);
            if (reply == null) return false;
            version = reply.NumericVersion;
            Log(string.Format(Strings.IGLARFClient.VersionNRF1, reply.Version));
            return true;
        }

		/// <summary>
		/// Получить информацию о версии прошивки
		/// </summary>
		/// <returns>Информация о версии прошивки</returns>
		private IGLARFGetVersionReply GetVersion(IGLARFGetVersionCommandTarget target)
        {
            if (Device == null)
                return null;

            if (!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorConnect);
                return null;
            }

            // The command's destination node and the source node expected in the reply both come
            // from the target, so both STM targets are sent to the STM node and NRFFirmware to the
            // NRF node.
            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFGetVersionCommand(target));
            if (!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorPacketLost);
                return null;
            }

            // On timeout ReceiveReplyData yields an empty array, which fails the length check in
            // FromData and is then logged as no reply, the same as a malformed frame.
            var reply = IGLARFGetVersionReply.FromData(ReceiveReplyData(), target);
            if (reply == null)
            {
                Log(Strings.IGLARFClient.ErrorNoReply);
                return null;
            }
            return reply;
        }

		/// <summary>
		/// Получить информацию о текущей прошивке
		/// </summary>
		/// <returns>Успешность операции</returns>
		public bool GetDescription(out string description)
        {
            // Stays empty rather than null on every failure path.
            description = string.Empty;

            if (Device == null)
                return false;

            if (!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorConnect);
                return false;
            }

            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFGetDescriptionCommand());
            if (!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorPacketLost);
                return false;
            }

            var reply = IGLARFGetDescriptionReply.FromData(ReceiveReplyData());
            if (reply == null)
            {
                Log(Strings.IGLARFClient.ErrorNoReply);
                return false;
            }

            // ASCII text whose length was given by the length byte in the reply.
            description = reply.FirmwareInfo;
            Log(Strings.IGLARFClient.DescriptionReceived);
            return true;
        }

		/// <summary>
		/// Получить состояние флешера
		/// </summary>
		/// <param name="bootloader">Режим работы флешера</param>
		/// <param name="canReflash">Возможность обновления прошивки</param>
		/// <returns>Успешность запроса и результат операции</returns>
		public bool GetState(out bool bootloader, out bool canReflash)
        {
            // Both flags stay false whenever the method returns false, so check the return value
            // before reading them.
            bootloader = false;
            canReflash = false;

            if (Device == null)
                return false;

            if (!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorConnect);
                return false;
            }

            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFGetStateCommand());
            if (!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorPacketLost);
                return false;
            }

            var reply = IGLARFGetStateReply.FromData(ReceiveReplyData());
            if (reply == null)
            {
                Log(Strings.IGLARFClient.ErrorNoReply);
                return false;
            }

            // Each flag is true only when its reply byte equals 1.
            bootloader = reply.BootloaderMode;
            canReflash = reply.CanUpdateFirmware;
            Log(string.Format(Strings.IGLARFClient.StateReceived2, bootloader, canReflash));
            return true;
        }

		/// <summary>
		/// Перейти в режим работы бутлоадера
		/// </summary>
		/// <returns>Успешность операции</returns>
		public bool JumpToBootloader()
        {
            if (Device == null)
                return false;

            if (!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorGoToBootloaderConnect);
                return false;
            }

            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFJumpToBootloaderCommand());
            if (!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorGoToBootloaderPacketLost);
                return false;
            }

            // Only the reply header is checked; any bytes after it are ignored.
            var reply = IGLARFJumpToBootloaderReply.FromData(ReceiveReplyData());
            if (reply == null)
            {
                Log(Strings.IGLARFClient.ErrorGoToBootloaderNoReply);
                return false;
            }

            Log(Strings.IGLARFClient.GoToBootloaderSuccess);
            return true;
        }

		/// <summary>
		/// Стереть flash-память прошивки
		/// </summary>
		/// <returns>Успешность операции</returns>
		public bool EraseFlash()
        {
            if (Device == null)
                return false;

            if (!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorEraseFlashConnection);
                return false;
            }

            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFEraseFlashCommand());
            if (!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorEraseFlashPacketLost);
                return false;
            }

            var reply = IGLARFEraseFlashReply.FromData(ReceiveReplyData());
            if (reply == null)
            {
                Log(Strings.IGLARFClient.ErrorEraseFlashNoReply);
                return false;
            }

            // A well-formed reply can still report failure; only a status byte of 1 counts as
            // success.
            if (!reply.Success)
            {
                Log(Strings.IGLARFClient.ErrorEraseFlashOperation);
                return false;
            }
            
            Log(Strings.IGLARFClient.EraseFlashSuccess);
            return true;
        }

		/// <summary>
		/// Записать блок данных во флэш-память
		/// </summary>
		/// <returns>Успешность операции</returns>
		public bool WriteFlash(byte[] data)
        {
            if (Device == null)
                return false;

            if(!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorWriteFlashConnection);
                return false;
            }

            // The data goes to WriteTx exactly as given, with no encoding here and no reply read;
            // the device's acknowledgment is matched later by CanProcessNextCommand against the
            // expected next command index.
            if(!Device.WriteTx(data))
            {
                Log(Strings.IGLARFClient.ErrorWriteFlashPacketLost);
                return false;
            }

            // True means only that the send itself succeeded.
            return true;
        }

		/// <summary>
		/// Записать контрольную сумму заливаемой прошивки
		/// </summary>
		/// <param name="startAddress">Начальный адрес</param>
		/// <param name="endAddress">Конечный адрес</param>
		/// <param name="crc">Подсчитанная CRC</param>
		/// <returns>Успешность операции</returns>
		public bool WriteCRC(uint startAddress, uint endAddress, ushort crc, out bool wrongCRC)
        {
            // Set to true only when a reply arrived and its two CRCs differ; transport failures
            // leave it false, which lets callers tell a bad image from a lost exchange.
            wrongCRC = false;

            if (Device == null)
                return false;

            if (!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorWriteCRCConnection);
                return false;
            }

            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFWriteCRCCommand(startAddress, endAddress, crc));
            if (!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorWriteCRCPacketLost);
                return false;
            }

            var reply = IGLARFWriteCRCReply.FromData(ReceiveReplyData());
            if (reply == null)
            {
                Log(Strings.IGLARFClient.ErrorWriteCRCNoReply);
                return false;
            }

            // The device returns both the CRC it stored and the one it computed over the written
            // range, and only these two are compared here, not the crc argument. Example: written
            // 1A2B and calculated 1A2C are logged in four-digit hex and fail the call.
            if (reply.CalculatedCRC != reply.WrittenCRC)
            {
                Log(string.Format(Strings.IGLARFClient.ErrorWriteCRCOperation2, reply.WrittenCRC.ToString("X4"), reply.CalculatedCRC.ToString("X4")));
                wrongCRC = true;
                return false;
            }

            Log(Strings.IGLARFClient.WriteCRCSuccess);
            return true;
        }

		/// <summary>
		/// Проверить, корректна ли последняя записанная программа
		/// </summary>
		/// <param name="writtenCRC">CRC записанной программы</param>
		/// <param name="calculatedCRC">Подсчитанная CRC по записанной программе</param>
		/// <returns>Успешность операции</returns>
		public bool CheckCRC(out ushort writtenCRC, out ushort calculatedCRC)
        {
            writtenCRC = calculatedCRC = 0;

            if (Device == null)
                return false;

            if(!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorConnect);
                return false;
            }

            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFCheckCRCCommand());
            if(!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorPacketLost);
                return false;
            }

            var reply = IGLARFCheckCRCReply.FromData(ReceiveReplyData());
            if(reply == null)
            {
                Log(Strings.IGLARFClient.ErrorNoReply);
                return false;
            }

            // Unlike WriteCRC, a mismatch does not fail the call; the caller has to compare
            // writtenCRC and calculatedCRC.
            writtenCRC = reply.WrittenCRC;
            calculatedCRC = reply.CalculatedCRC;
            Log(string.Format(Strings.IGLARFClient.CheckCRCResult2, writtenCRC, calculatedCRC));

            return true;
        }
		
		/// <summary>
		/// Полный сброс флешера
		/// </summary>
		/// <returns>Успешность операции</returns>
		public bool FullReset()
		{
			if (Device == null)
				return false;

			if (!Reconnect())
			{
				Log(Strings.IGLARFClient.ErrorFullResetConnection);
				return false;
			}

			// Both reset commands are addressed to the NRF node, and their replies are expected
			// from it.
			byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFFullResetCommand());
			if (!Device.WriteTx(queryData))
			{
				Log(Strings.IGLARFClient.ErrorFullResetPacketLost);
				return false;
			}

			var reply = IGLARFFullResetReply.FromData(ReceiveReplyData());
			if (reply == null)
			{
				Log(Strings.IGLARFClient.ErrorFullResetNoReply);
				return false;
			}

			Log(Strings.IGLARFClient.FullResetSuccess);
			return true;
		}
		
		/// <summary>
		/// Сброс STM
		/// </summary>
		/// <returns>Успешность операции</returns>
		public bool STMReset()
        {
            if (Device == null)
                return false;

            if(!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorSTMResetConnection);
                return false;
            }
        
            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFSTMResetCommand());
            if(!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorSTMResetPacketLost);
                return false;
            }

            var reply = IGLARFSTMResetReply.FromData(ReceiveReplyData());
            if(reply == null)
            {
                Log(Strings.IGLARFClient.ErrorSTMResetNoReply);
                return false;
            }

            Log(Strings.IGLARFClient.STMResetSuccess);
            return true;
        }

		/// <summary>
		/// Отправить приложением минимальную версию протокола
		/// </summary>
		/// <param name="flasherVersion">Версия протокола флешера</param>
		/// <param name="minSupportedVersion">Минимально поддерживаемая версия протокола в прошивке</param>
		/// <returns>Успешность операции</returns>
		public bool SetProtocolVersion(NumericVersion flasherVersion, out NumericVersion minSupportedVersion)
        {
            minSupportedVersion = null;

            if (Device == null)
                return false;

            if(!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorProtocolVersionConnection);
                return false;
            }

            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFSetProtocolVersionCommand(flasherVersion));
            if(!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorProtocolVersionPacketLost);
                return false;
            }

            var reply = IGLARFSetProtocolVersionReply.FromData(ReceiveReplyData());
            if(reply == null)
            {
                Log(Strings.IGLARFClient.ErrorProtocolVersionNoReply);
                return false;
            }

            // Only passed back to the caller; nothing here compares it with flasherVersion.
            minSupportedVersion = reply.MinSupportedVersion;
            Log(string.Format(Strings.IGLARFClient.ProtocolVersionReceived1, reply.MinSupportedVersion));

            return true;
        }

		/// <summary>
		/// Считать данные из устройств
		/// </summary>
		/// <param name="pos">Позиция</param>
		/// <param name="count">Размер данных</param>
		/// <param name="sectionData">Данные</param>
		/// <returns>Успешность операции</returns>
		public bool ReadSettings(ushort pos, byte count, out byte[] sectionData)
        {
            sectionData = null;

            if (Device == null)
                return false;

            if(!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorConnect);
                return false;
            }

            // count travels as a single byte, so at most 255 bytes can be requested per call.
            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFReadSectionCommand(IGLARFSectionType.Settings, pos, count));
            if(!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorPacketLost);
                return false;
            }

            var reply = IGLARFReadSectionReply.FromData(ReceiveReplyData());
            if (reply == null)
            {
                Log(Strings.IGLARFClient.ErrorNoReply);
                return false;
            }

            // Everything after the 3-byte header, whatever its length; it is not checked against
            // count.
            sectionData = reply.SectionData;
            return true;
        }

		/// <summary>
		/// Записать данные в устройство
		/// </summary>
		/// <param name="pos">Позиция</param>
		/// <param name="sectionData">Данные</param>
		/// <returns>Успешность операции</returns>
		public bool WriteSettings(ushort pos, byte[] sectionData)
        {
            if (Device == null)
                return false;

            if(!Reconnect())
            {
                Log(Strings.IGLARFClient.ErrorConnect);
                return false;
            }

            byte[] queryData = UARTEmulatorCommandEncoder.Encode(new IGLARFWriteSectionCommand(IGLARFSectionType.Settings, pos, sectionData));
            if(!Device.WriteTx(queryData))
            {
                Log(Strings.IGLARFClient.ErrorPacketLost);
                return false;
            }

            var reply = IGLARFWriteSectionReply.FromData(ReceiveReplyData());
            if (reply == null)
            {
                Log(Strings.IGLARFClient.ErrorNoReply);
                return false;
            }

            // A reply that arrives but carries a failure status byte returns false without a log
            // line.
            return reply.Success;
        }

		/// <summary>
		/// Проверка возможности обработки следующей команды
		/// </summary>
		/// <param name="nextCommandIndex">Индекс команды, которую необходимо обработать</param>
		/// <param name="timeout">Продолжительность ожидания обработки команды в милисекундах</param>
		/// <returns>true, если сообщение получено, иначе - false</returns>
		public bool CanProcessNextCommand(ushort nextCommandIndex, int timeout)
        {
            if (Device == null)
                return false;

            // A reply may already have arrived through the attribute path before polling starts,
            // so it is checked first; it is decoded as one chunk with Decode, not through the
            // stuffed-reply decoder. The wait state is reset only when nothing was pending, so a
            // pending but non-matching reply falls through to polling without that reset.
            if (Device.ReplyHasBeenReceived ())
            {
                var data = Device.LastReadedAttibuteData;
                Log(data.Length + ": " + HexLib.BinUtils.toHexString(data));
                var reply = UARTEmulatorCommandEncoder.Decode(data);
                var writeReply = IGLARFWriteFlashReply.FromData(reply);
                // Only a write-flash reply whose NextCommandIndex equals nextCommandIndex counts;
                // a reply for any other index is passed over.
                if (writeReply != null && writeReply.NextCommandIndex == nextCommandIndex)
                    return true;
            }
            else
                Device.ResetWaitForReply();

            var beginTime = DateTime.Now;
            double elapsedTime = 0;
            // Polls for the caller's timeout, not ReplyTimeout. Elapsed time is measured before
            // each pause, so the total wait can exceed timeout by up to one PauseBetweenCheck.
            while (elapsedTime < timeout)
            {
                byte[] data;
                if (Device.ReadRxNotification(out data))
                {
                    Log(data.Length + ": " + HexLib.BinUtils.toHexString(data));
                    var reply = UARTEmulatorCommandEncoder.Decode(data);
                    // Each notification is decoded on its own; frames that are not the expected
                    // write-flash reply are dropped and polling continues.
                    var writeReply = IGLARFWriteFlashReply.FromData(reply);
                    if (writeReply != null && writeReply.NextCommandIndex == nextCommandIndex)
                        return true;
                }
                elapsedTime = (DateTime.Now - beginTime).TotalMilliseconds;
                TaskUtils.Delay(PauseBetweenCheck).Wait();
            }

            return false;
        }

		/// <summary>
		/// Восстановить соединение с компонентом
		/// </summary>
		/// <returns>Возможность подключения</returns>
		public bool Reconnect(bool forceReconnect = false)
        {
            if (Device == null)
                return false;

            // Drops the current link first, so the connection steps below apply to a fresh link.
            if(forceReconnect)
                Device.Disconnect();

            if(!Device.Connected)
            {
                if(!Device.Connect(10, 60, 400, 0))
                    return false;

                // A link without a working UART is closed again, so a later call starts from a
                // disconnected state and retries the whole sequence.
                if(!Device.InitUART())
                {
                    Device.Disconnect();
                    return false;
                }
                
                NumericVersion minSupportedVersion;
                // SetProtocolVersion calls Reconnect itself, so this relies on Device.Connected
                // reporting true once Connect succeeds. Its result and minSupportedVersion are
                // discarded, so a failed handshake does not make Reconnect fail.
                SetProtocolVersion(this.FlasherVersion, out minSupportedVersion);
            }

            // A link that was already connected is reported as usable without any further check.
            return true;
        }

		/// <summary>
		/// Получить данные всех пришедших сообщений
		/// </summary>
		/// <returns>Данные всех пришедших сообщений</returns>
		private byte[] ReceiveReplyData()
        {
            if (Device == null)
                return new byte[0];

            // The decoder state starts empty for each reply; a reply may span several
            // notifications, which are fed in until ParseData reports a complete frame.
            var decoder = new StuffedRepliesDecoder();
            var beginTime = DateTime.Now;
            double elapsedTime = 0;
            
                while (elapsedTime < ReplyTimeout)
                {
                    byte[] data;
                    if (Device.ReadRxNotification(out data))
                    {
                        // A null chunk is logged and is still handed to ParseData.
                        if (data == null)
                            Log("NO REPLY");
                        else
                        {
                            Log(data.Length + ": " + HexLib.BinUtils.toHexString(data));
                        }
                        if (decoder.ParseData(data))
                            return decoder.UnstuffedData;
                    }
                    // Elapsed time is checked before the pause, so with 1000 ms and 100 ms the
                    // loop makes roughly ten polls and may run up to one pause past ReplyTimeout.
                    elapsedTime = (DateTime.Now - beginTime).TotalMilliseconds;
                    TaskUtils.Delay(this.PauseBetweenCheck).Wait();
                }
            
            // The timeout result is an empty array, which every reply parser rejects as too short,
            // so callers report it as no reply.
            return new byte[0];
        }

		/// <summary>
		/// Отправить лог-сообщение
		/// </summary>
		/// <param name="message">Cообщение</param>
		private void Log(string message)
        {
            LogEvent.SafeInvoke(this, new MessageEventArgs(message));
        }
    }
}
