using System.Threading;

namespace Melvitia.Threading
{
  /// <summary>
  /// Cyclus thread. 
  /// </summary>
  public abstract class CyclusThread: ThreadWrapper
  {
    /// <summary>
    /// Thread body.
    /// </summary>
    protected abstract void Body();

    /// <summary>
    /// Executes the thread body.
    /// </summary>
    protected override void Execute()
    {
      InitializeBody();

      try
      {
        while (!Terminated)
        {
          Body();
        }
      }
      finally
      {
        FinalizeBody();
      }
    }

    /// <summary>
    /// Body initializer.
    /// </summary>
    protected virtual void InitializeBody()
    {
    }

    /// <summary>
    /// Body finalizer.
    /// </summary>
    protected virtual void FinalizeBody()
    {
    }
  }
}
