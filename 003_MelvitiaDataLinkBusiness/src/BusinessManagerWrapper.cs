//==========================================================================
namespace Melvitia.DataLinkBusiness
{
  /// <summary>
  /// Boundary class between wall and the archic structure.
  /// </summary>
  public class BusinessManagerWrapper
  {
    private BusinessManagerWatchDog watchDog;

    private BusinessManagerWrapper()
    {
    }

    /// <summary>
    /// Create one and only BusinessManagerWrapper
    /// </summary>
    public static BusinessManagerWrapper Create()
    {
      BusinessManagerWrapper bmw = new BusinessManagerWrapper();

      bmw.watchDog = new BusinessManagerWatchDog();
      bmw.watchDog.Start();

      return bmw;
    }

    public void Stop()
    {
      watchDog.Terminate();
      watchDog.Join();
    }
  }
}
