/*
 * Keeps a BusinessManager thread running. It starts one, then checks it once a second, and if
 * IsAlive reports the thread has stopped, it starts a fresh manager and logs a warning. On
 * termination it stops and joins the current manager.
 */
using System.Threading;
using Melvitia.ServiceUtils;
using Melvitia.Threading;

//==========================================================================
namespace Melvitia.DataLinkBusiness
{
  public class BusinessManagerWatchDog : ThreadWrapper
  {
    protected override void Execute()
    {
      BusinessManager businessManager = new BusinessManager();
      businessManager.Start();

      while (!Terminated)
      {
        Thread.Sleep(1000);

        if (!businessManager.IsAlive())
        {
          businessManager = new BusinessManager();
          businessManager.Start();

          BusinessLog.Append(LogTypeEnum.Warning, "Service crash detected. Service was restarted.");
        }
      }

      businessManager.Terminate();
      businessManager.Join();
    }
  }
}
