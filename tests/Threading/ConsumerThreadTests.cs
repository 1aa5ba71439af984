using System.Collections.Generic;
using System.Threading;
using Melvitia.Threading;
using Xunit;

namespace Melvitia.Tests.Threading
{
    public class ConsumerThreadTests
    {
        private class NumberLetter : Letter
        {
            public int Number;
        }

        // the loop of the DataLink business manager: wait for a letter, take it, until terminated
        private class Consumer : ConsumerThread
        {
            public readonly List<int> Consumed = new List<int>();

            protected override void Execute()
            {
                while (!Terminated)
                {
                    consumerQueueWaitHandle.WaitOne(50);
                    Letter letter;
                    while (consumerQueue.TryDequeue(out letter))
                        lock (Consumed) Consumed.Add(((NumberLetter)letter).Number);
                }
            }
        }

        [Fact]
        public void LettersAreConsumedInOrderUntilTerminated()
        {
            var consumer = new Consumer();
            consumer.Start();
            ILetterConsumer sender = consumer;
            for (int i = 1; i <= 3; i++)
                sender.ConsumeLetter(new NumberLetter { Number = i });

            for (int wait = 0; wait < 100; wait++)
            {
                lock (consumer.Consumed) if (consumer.Consumed.Count == 3) break;
                Thread.Sleep(20);
            }

            consumer.Terminate();
            consumer.Join();
            Assert.False(consumer.IsAlive());
            Assert.Equal(new[] { 1, 2, 3 }, consumer.Consumed);
        }
    }
}
