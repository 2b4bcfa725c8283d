using System;
using System.IO;
using System.Threading;
using Xunit;
using ZALRERIX.FifoBase;
using ZALRERIX.LogBase;

namespace BelvoRia.Tests
{
    public class PartsTests
    {
        [Fact]
        public void FifoKeepsOrderPeeksNullWhenEmptyAndBlocksAtItsBound()
        {
            var fifo = new Fifo(2);
            Assert.Null(fifo.Peek());
            Assert.True(fifo.IsEmpty());
            fifo.Push("a");
            fifo.Push("b");
            Assert.Equal(2, fifo.Count);
            Assert.Equal("a", fifo.Peek());

            var third = new Thread(() => fifo.Push("c"));
            third.Start();
            Assert.False(third.Join(300));          // the bound holds the third Push
            Assert.Equal("a", fifo.Pop());
            Assert.True(third.Join(2000));          // one Pop lets it in
            Assert.Equal("b", fifo.Pop());
            Assert.Equal("c", fifo.Pop());
            Assert.True(fifo.IsEmpty());
        }

        [Fact]
        public void LogBaseAppendsLinesThatReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".Log");
            var log = new LogBase(file);
            log.WriteLog("first");
            log.WriteLog("second");
            var lines = log.ReadLog();
            File.Delete(file);
            Assert.Equal(2, lines.Count);
            Assert.EndsWith(" first", (string)lines[0]);
            Assert.EndsWith(" second", (string)lines[1]);
        }
    }
}
