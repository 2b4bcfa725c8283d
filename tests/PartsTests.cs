/*
 * Exercises the bounded Fifo and LogBase on their own. For the Fifo it checks order, a null Peek
 * when empty, blocking at the bound, and items split between two consumer threads with none lost
 * or given twice. For LogBase it appends lines to a fresh file and reads them back.
 */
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
            // A bound of 2, so two Pushes fill the Fifo and a third must wait until something is
            // popped.
            var fifo = new Fifo(2);
            Assert.Null(fifo.Peek());
            Assert.True(fifo.IsEmpty());
            fifo.Push("a");
            fifo.Push("b");
            Assert.Equal(2, fifo.Count);
            Assert.Equal("a", fifo.Peek());

            // The third Push runs on its own thread because it blocks; Join(300) returning false
            // shows it is still waiting, and the later Join shows that one Pop released it.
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
        public void FifoGivesEachItemToOneOfTwoConsumers()
        {
            // BaseTerm's queue of sent commands is popped by its reader and by the sender.
            var fifo = new Fifo(3);
            const int n = 100000;
            int[] got = new int[2];
            Exception err = null;
            Thread[] consumers = new Thread[2];
            for (int i = 0; i < 2; i++)
            {
                int k = i;
                // Each consumer stops at the first "end" it pops, so one "end" is pushed per
                // consumer. Every other item is counted by whichever consumer got it, so the two
                // counts add up to n only if nothing is lost or handed out twice.
                consumers[k] = new Thread(() =>
                {
                    // An exception on a consumer thread does not fail the test by itself, so it is
                    // kept in err and asserted null after the joins.
                    try
                    {
                        while (!"end".Equals(fifo.Pop())) got[k]++;
                    }
                    catch (Exception e) { err = e; }
                }) { IsBackground = true };
                consumers[k].Start();
            }
            for (int i = 0; i < n; i++) fifo.Push(i);
            fifo.Push("end");
            fifo.Push("end");
            Assert.True(consumers[0].Join(20000) && consumers[1].Join(20000));
            Assert.Null(err);
            Assert.Equal(n, got[0] + got[1]);
        }

        [Fact]
        public void LogBaseAppendsLinesThatReadBack()
        {
            // A new file name each run, so the log starts empty and ReadLog returns just the two
            // lines written here.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".Log");
            var log = new LogBase(file);
            log.WriteLog("first");
            log.WriteLog("second");
            var lines = log.ReadLog();
            File.Delete(file);
            Assert.Equal(2, lines.Count);
            // Each line read back ends with a space and the text written, after whatever WriteLog
            // puts in front of it.
            Assert.EndsWith(" first", (string)lines[0]);
            Assert.EndsWith(" second", (string)lines[1]);
        }
    }
}
