using System.Threading;

namespace Melvitia.Threading
{
  /// <summary>
  /// A wrapper class for the .NET Thread class, that
  /// supports termination of the thread body.  The thread
  /// body can periodically check the terminated status and
  /// end execution for itself.
  /// </summary>
  public abstract class ThreadWrapper
  {
    private Thread thread;
    private bool terminated;

    public ThreadWrapper()
    {
      terminated = false;

      thread = new Thread(new ThreadStart(Execute));
    }

    /// <summary>
    /// Background property. 
    /// </summary>
    public bool IsBackground
    {
      get
      {
        lock (this)
        {
          return thread.IsBackground;
        }
      }

      set
      {
        lock (this)
        {
          thread.IsBackground = value;
        }
      }
    }

    /// <summary>
    /// Starts the thread.
    /// </summary>
    public virtual void Start()
    {
      lock (this)
      {
        thread.Start();;
      }
    }

    /// <summary>
    /// IsAlive indicator.
    /// </summary>
    public bool IsAlive()
    {
      lock (this)
      {
        return thread.IsAlive;
      }
    }

    /// <summary>
    /// Joins the thread with the current thread.
    /// </summary>
    public void Join()
    {
      thread.Join();
    }

    /// <summary>
    /// Terminated indicator.
    /// </summary>
    public bool Terminated
    {
      get
      {
        lock (this)
        {
          return terminated;
        }
      }
    }

    /// <summary>
    /// Terminates the thread.
    /// </summary>
    public void Terminate()
    {
      lock (this)
      {
        terminated = true;
      }
    }

    /// <summary>
    /// Executes the abstract thread body.
    /// </summary>
    protected abstract void Execute();
  }
}
