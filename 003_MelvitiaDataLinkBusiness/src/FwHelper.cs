using System;

namespace Melvitia.DataLinkBusiness
{
  /// <summary>
  /// Firmware versions as the devices report them: bytes, most significant first.
  /// </summary>
  public static class FwHelper
  {
    /// <summary>
    /// Less than 0 when fw is older than reference, 0 when equal, more than 0 when newer.
    /// </summary>
    public static int CompareFw(ArraySegment<byte> fw, byte[] reference)
    {
      for (int i = 0; i < Math.Min(fw.Count, reference.Length); i++)
      {
        int c = fw.Array[fw.Offset + i].CompareTo(reference[i]);
        if (c != 0)
          return c;
      }
      return fw.Count.CompareTo(reference.Length);
    }
  }
}
