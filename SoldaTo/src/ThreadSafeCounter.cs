/*
 * An integer counter whose reads and writes all go through Interlocked, so threads can add to it,
 * increment it and reset it without locks.
 */
using System.Threading;

namespace SoldaTo
{
    public class ThreadSafeCounter
    {
        private int _Value;
        public int Value
        {
            get
            {
                // Adding zero atomically returns the current value, which makes this an atomic
                // read.
                return Interlocked.Add(ref _Value, 0);
            }
            set
            {
                Interlocked.Exchange(ref _Value, value);
            }
        }

        public void Add(int value)
        {
            Interlocked.Add(ref _Value, value);
        }

        public void Increment()
        {
            Interlocked.Increment(ref _Value);
        }

        public void Reset()
        {
            Value = 0;
        }

        public ThreadSafeCounter()
        {
            Value = 0;
        }

        public ThreadSafeCounter(int value)
        {
            Value = value;
        }
    }
}
