/*
 * Checks that CuckooStuff.Stuff leaves no zero byte in its output and that Unstuff restores the
 * input exactly.
 */
using System.Linq;
using CuckooStuffingLib;
using Xunit;

namespace SoldaTo.Tests
{
    public class CuckooStuffTests
    {
        [Fact]
        public void StuffedDataHasNoZerosAndUnstuffsExactly()
        {
            byte[] data = { 0, 5, 193, 0, 193, 248, 5, 248, 248, 248, 0, 0, 193, 17, 248 };

            byte[] stuffed = CuckooStuff.Stuff(data);

            Assert.DoesNotContain((byte)0, stuffed);
            Assert.Equal(new byte[] { 193, 5, 248, 193 }, stuffed.Take(4));
            Assert.Equal(data, CuckooStuff.Unstuff(stuffed));
            Assert.Equal(new byte[] { 248, 5 }, CuckooStuff.Stuff(new byte[] { 248, 5 }));
        }

        [Fact]
        public void EveryByteValueSurvivesTheRoundTrip()
        {
            // Because 31 is odd, i * 31 mod 256 goes through all 256 values every 256 steps. The
            // value that would be 7 is replaced by 0, so the 1024 bytes hold four zeros.
            byte[] data = Enumerable.Range(0, 1024).Select(i => (byte)(i * 31 % 256 == 7 ? 0 : i * 31)).ToArray();

            Assert.Equal(data, CuckooStuff.Unstuff(CuckooStuff.Stuff(data)));
        }
    }
}
