/*
 * Tracks one device's signal strength. UpdateRSSI stores each raw reading and adds it to a running
 * sum. Every RSSIAveragingCount readings (10 by default), AveragedRSSI becomes the integer mean of
 * that block and a new block starts. A one-shot timer is rearmed on every update. If no update
 * arrives within CommunicationTimeout milliseconds, the timer raises RSSIUpdated with
 * RSSI.Offline, which is the only place this event is raised. Dispose stops the timer.
 */
using System;
using System.Threading;
using MelvoTo;

namespace Bled112Transport
{
    public sealed class BLEDeviceRSSI: IDisposable
    {
        public const Int32 CommunicationTimeout = 2500;
        public const SByte DefaultRSSIAveraging = 10;

        #region Threading events
        public event EventHandler<BLEDeviceRSSIUpdatedEventArgs> RSSIUpdated;
        #endregion

        #region Properties
        public DateTime LastUpdateTime { get; private set; }

        public SByte CurrentRSSI { get; private set; }

        public SByte AveragedRSSI { get; private set; }

        private SByte _RSSIAveragingCount;

        public SByte RSSIAveragingCount{
            get { return _RSSIAveragingCount; }
            // Changing the block size throws away any partial sum, so the next mean is taken over
            // a full block of the new size.
            private set {
                _RSSIAveragingCount = value;
                RSSIAveragingSum = 0;
                RSSIAveragingIndex = 0;
            }
        }

        private Int32 RSSIAveragingSum { get; set; }

        private Int32 _RSSIAveragingIndex;

        private Int32 RSSIAveragingIndex {
            get { return _RSSIAveragingIndex; }
            set {
                _RSSIAveragingIndex = value;
                // Assigning the index is what closes a block. For example, with a count of 10 and
                // a sum of -605 after ten readings, the mean is -605 / 10 = -60, because integer
                // division truncates toward zero. The count must already be nonzero here, since it
                // is compared against and divided by.
                if (value == RSSIAveragingCount)
                {
                    AveragedRSSI = (SByte)(RSSIAveragingSum / RSSIAveragingCount);
                    RSSIAveragingSum = 0;
                    RSSIAveragingIndex = 0;
            
                }
            }
        }

        private Timer _timer;
        #endregion

        public BLEDeviceRSSI()
        {
            LastUpdateTime = DateTime.Now;
            CurrentRSSI = RSSI.Min;
            AveragedRSSI = RSSI.Min;
            RSSIAveragingCount = DefaultRSSIAveraging;
            RSSIAveragingSum = 0;
            RSSIAveragingIndex = 0;
            TimerCallback cb = onCommunicationTimeout;
            // The timer fires once (period Infinite) and is pushed back by each UpdateRSSI.
            _timer = new Timer(cb, null, CommunicationTimeout, Timeout.Infinite);
        }

        public BLEDeviceRSSI(SByte rssi):this()
        {
            // Seeds the average with an initial reading until the first full block replaces it.
            AveragedRSSI = rssi;
        }

        public Boolean UpdateRSSI(SByte rssi)
        {
            SByte prev = AveragedRSSI;
            LastUpdateTime = DateTime.Now;
            CurrentRSSI = rssi;
            RSSIAveragingSum += rssi;
            RSSIAveragingIndex++;
            _timer.Change(CommunicationTimeout, Timeout.Infinite);
            // True only when this reading completed a block and the new mean differs from the one
            // before it.
            return AveragedRSSI != prev;
        }

        void onCommunicationTimeout(object state)
        {
            RSSIUpdated.SafeInvoke(this, new BLEDeviceRSSIUpdatedEventArgs(RSSI.Offline));
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
