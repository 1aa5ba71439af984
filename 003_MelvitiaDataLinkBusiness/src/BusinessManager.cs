using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Melvitia.DataLinkCommon;
using Melvitia.DataLinkCommunication;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.Threading;

//==========================================================================
namespace Melvitia.DataLinkBusiness
{
  /// <summary>
  /// Business module manager class
  /// </summary>
  public class BusinessManager : ConsumerThread
  {
    DeviceServer deviceServer = null;
    List<Business> businessesList = null;

    object closeDeviceConnectionLock = new object();

    /// <summary>
    /// C'tor
    /// </summary>
    public BusinessManager()
    {
      new DeviceServer(this);
      businessesList = new List<Business>();
    }

    /// <summary>
    /// Releases all dead businesses
    /// </summary>
    void ReleaseDeadBusinesses()
    {
      List<Business> removeThisBusinesses = new List<Business>();

      //bussinesses that died
      foreach (Business business in businessesList)
        if (!business.IsAlive())
          removeThisBusinesses.Add(business);

      //delete bussinesses removeThisBusinesses
      foreach (Business business in removeThisBusinesses)
        businessesList.Remove(business);
    }

    /// <summary>
    /// Thread
    /// </summary>
    protected override void Execute()
    {
      Thread.CurrentThread.Name = "Business manager";
      BusinessLog.Append(LogTypeEnum.DATALINK_EVENT_LOG, "BusinessManager thread starting...");

      try
      {
        deviceServer = new DeviceServer(this);
        deviceServer.Start();

        DateTime lastTimeTryRestart = DateTime.UtcNow;
        try
        {
          while (!Terminated)
          {
            // wait for something to dequeue and execute the message work
            if (!consumerQueueWaitHandle.WaitOne(50))
            {
              //there is no letter -> check if deviceServer thread is alive
              if ((DateTime.UtcNow - lastTimeTryRestart).TotalMilliseconds > 1000)
              {
                if (!deviceServer.IsAlive())
                  throw new Exception("Device Server stopped working unexpectedly.");

                lastTimeTryRestart = DateTime.UtcNow;
              }
            }

            ReleaseDeadBusinesses();

            Letter letter;
            if (consumerQueue.TryDequeue(out letter))
            {
              if (letter is DeviceConnectedLetter)
              {
                DeviceConnectedLetter deviceConnectedLetter = (DeviceConnectedLetter)letter;
                BusinessLog.Append(LogTypeEnum.DATALINK_EVENT_LOG, string.Format("BusinessManager received letter: Device connected. Tunnel: {0}.", deviceConnectedLetter.TunnelEndpointsInfo));

                //new connected device => new business
                Business business = new Business(this, deviceConnectedLetter);
                businessesList.Add(business);
                business.Start();
              }
              else
                BusinessLog.Append(LogTypeEnum.Error, "BusinessManager thread received unknown letter.");
            }
          }
        }
        finally
        {
          //closing server listen. when this method will be called then all client will be dissconnected.
          deviceServer.StopListening();

          //signal terminations all businesses
          foreach (Business business in businessesList)
            business.Terminate();
          //joining with businesses
          foreach (Business business in businessesList)
            business.Join();

          lock (closeDeviceConnectionLock)
          {
            deviceServer.Terminate();
            deviceServer.Join();
            deviceServer = null;
          }
        }
      }
      catch (Exception e)
      {
        BusinessLog.Append(LogTypeEnum.Error, "BusinessManager: Fatal error occured:" + Environment.NewLine + new ExcExplorer(e).FullDebug);
      }
    }

    public void CloseDeviceConnectionByProgramServerEndPoint(IPEndPoint programServerEndpoint)
    {
      lock (closeDeviceConnectionLock)
      {
        // deviceServer is null when the server was already terminated
        if (deviceServer != null)
          deviceServer.ConsumeLetter(new BusinessEndedLetter() { ProgramServerEndpoint = programServerEndpoint });
      }
    }
  }
}
