/*
 * Holds backend base addresses and the endpoint paths appended to them. A caller picks one of the
 * three server bases for the MeltaZaApi constructor, and each path constant is passed as
 * actionApi. ApiMethods.Common joins the base and the path with no separator, which is why the
 * path constants begin with '/'. Query strings are added by the caller, as CheckDeviceRights does.
 */
using System.Collections.Generic;

namespace ElleRa.API.Common
{
    public static class URLConstants
    {
        /// <summary>
        /// The bases have no trailing slash, so a base plus AUTH_LOGIN yields exactly one slash
        /// before auth/login.
        /// </summary>
        public const string DEIMOS_BACKEND_SERVER_URL = "https://test-backend.example";
        public const string KRATOS_BACKEND_SERVER_URL = "https://main-backend.example";
        public const string DRIAS_BACKEND_SERVER_URL_PRODUCTION = "https://prod-backend.example";

        #region Auth
        public const string AUTH_LOGIN = "/auth/login";
        public const string AUTH_LOGOUT = "/auth/logout";
        public const string AUTH_STILL_ALIVE = "/auth/StillAlive";
        public const string AUTH_REG = "/auth/reg";
        public const string AUTH_REFRESH_TOKEN = "/auth/RefreshToken";
        /// <summary>
        /// This is a parameter name rather than a path, so it has no leading slash and cannot be
        /// used as actionApi by itself.
        /// </summary>
        public const string AUTH_REFRESH_TOKEN_PARAM_VALIDITY = "validity";
        #endregion

        #region OnlineData
        public const string ONLINEDATA_LIST = "/OnlineData/List";
        public const string ONLINEDATA_GET = "/OnlineData/Get";
        #endregion

        #region Device
        public const string DEVICE_GETLINKQUALITY = "/Device/GetLinkQuality";
        public const string DEVICE_DETAIL = "/Device/Detail";
        public const string DEVICE_ALARMPROFILES = "/Device/AlarmProfiles";
        public const string DEVICE_GETINSTALLDESC = "/Device/GetInstallationDesc";
        public const string DEVICE_CHECKDEVICERIGHTS = "/Device/CheckDeviceRights";
        #endregion

        #region HistoryData
        public const string HISTORY_GET = "/HistoryData/Get";
        public const string HISTORY_COMPARE = "/HistoryData/Compare";

        #endregion

        #region MyProfile
        public const string MYPROFILE_GET = "/MyProfileAdmin/Get";
        public const string MYPROFILE_NEWPASS = "/MyProfileAdmin/NewPassword";
        #endregion

        #region DeviceAdmin
        public const string ADMINISTRATION_DEVICE_LIST = "/DevicesAdmin/List";
        public const string ADMINISTRATION_DEVICE_DELETE = "/DevicesAdmin/Delete";
        public const string ADMINISTRATION_DEVICE_CONF_SW = "/DevicesAdmin/ConfigureBySW";
        /// <summary>
        /// These two sit under the DeviceConfAdmin controller, not DevicesAdmin, even though they
        /// share this region.
        /// </summary>
        public const string ADMINISTRATION_DEVICE_CONF_SW_SYNC = "/DeviceConfAdmin/ConfigureBySWWithSync";
        public const string ADMINISTRATION_DEVICE_CONF_SW_SYNC_CONFIRM = "/DeviceConfAdmin/ConfigureBySWWithSyncConfirm";
        public const string ADMINISTRATION_DEVICE_GET_USER_RECAL = "/devicesAdmin/GetUserRecalculation";
        public const string ADMINISTRATION_DEVICE_SET_USER_RECAL = "/devicesAdmin/SetUserRecalculation";
        #endregion

        #region OrgsAdmin
        public const string ADMINISTRATION_ORGS_DELETE = "/OrgsAdmin/Delete";
        #endregion

        #region UsersAdmin
        public const string ADMINISTRATION_USERS_LIST = "/UsersAdmin/List";
        public const string ADMINISTRATION_USERS_DELETE = "/UsersAdmin/Delete";
        #endregion      

        #region Common

        public const string COMMON_ABOUT = "/Common/About";
        #endregion

        // debug
        public const string TEST_GET = "/Test/Get";

    }
}
