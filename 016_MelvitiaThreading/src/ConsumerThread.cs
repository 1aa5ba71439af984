using System.Collections.Concurrent;
using System.Threading;

namespace Melvitia.Threading
{
  /// <summary>
  /// Thread with a letter queue. Other threads hand letters in by ConsumeLetter;
  /// the thread body waits on consumerQueueWaitHandle and takes them from
  /// consumerQueue in the order they came.
  /// </summary>
  public abstract class ConsumerThread : ThreadWrapper, ILetterConsumer
  {
    protected ConcurrentQueue<Letter> consumerQueue = new ConcurrentQueue<Letter>();

    /// <summary>
    /// Signaled when a letter is queued.
    /// </summary>
    protected AutoResetEvent consumerQueueWaitHandle = new AutoResetEvent(false);

    /// <summary>
    /// Queues the letter for the thread body; callable from any thread.
    /// </summary>
    public void ConsumeLetter(Letter letter)
    {
      consumerQueue.Enqueue(letter);
      consumerQueueWaitHandle.Set();
    }
  }
}
