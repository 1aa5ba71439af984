/*
 * Fixed credentials for the guest and viewer accounts, read by MeltaZaApi.Geust and LoginAsVision.
 */
namespace ElleRa.API.Common
{
   internal static class DataConstants
    {
        internal const string GUEST_LOGIN = "guest@service.example";
        internal const string GUEST_PASS = "<GUEST_PASSWORD>";
        internal const string VISION_LOGIN = "viewer@service.example";
        internal const string VISION_PASS = "<VIEWER_PASSWORD>";
    }
}
