/*
 * A boolean flag stored as an int, so reads and writes go through Interlocked. Any positive stored
 * value reads as true, and Set and Reset store 1 and 0.
 */
using System;
using System.Threading;
namespace Bled112Transport
{
	public class ThreadSafeFlag
	{
		private int _Value;

		public bool Value
		{
			get
			{
				return Interlocked.Add(ref this._Value, 0) > 0;
			}
			set
			{
				Interlocked.Exchange(ref this._Value, Convert.ToInt32(value));
			}
		}

		public ThreadSafeFlag()
		{
			this.Value = false;
		}

		public ThreadSafeFlag(bool value)
		{
			this.Value = value;
		}

		public void Reset()
		{
            this.Value = false;
		}

        public void Set()
        {
            this.Value = true;
        }
	}
}
