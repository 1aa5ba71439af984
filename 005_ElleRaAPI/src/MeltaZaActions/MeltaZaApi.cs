/*
 * Wraps ApiMethods for one backend: the constructor fixes the server base and an optional
 * Accept-Language value, and every request method passes both along with its path and token. The
 * auth helpers build a LoginModel, or reuse a LoginCheckingModel, and post it to the auth
 * endpoints. The returned ApiItem holds only the status and raw response text, so callers parse
 * any token themselves.
 */
using ElleRa.API.Common;
using ElleRa.API.Models;

namespace ElleRa.API.MeltaZaActions
{
    public class MeltaZaApi
    {
        /// <summary>
        /// Set only by the constructor. When ln is null, no Accept-Language header is sent.
        /// </summary>
        string serverURL;
        string ln;

        public ApiItem Login(LoginModel login)
        {
            var method = "/auth/login";
            return Post(method, login);
        }

        public ApiItem Login(string login, string password, string clientId, string clientName)
        {
            var loginModel = new LoginModel
            {
                Email = login,
                Password = password,
                ClientId = clientId,
                ClientName = clientName
            };

            return Login(loginModel);
        }

        public ApiItem Geust()
        {
            // ClientId and ClientName stay null and are written as JSON nulls under Newtonsoft's
            // default settings.
            var guestModel = new LoginModel
            {
                Email = DataConstants.GUEST_LOGIN,
                Password = DataConstants.GUEST_PASS,
            };

            return Login(guestModel);
        }

        public ApiItem LoginAsVision()
        {
            var guestModel = new LoginModel
            {
                Email = DataConstants.VISION_LOGIN,
                Password = DataConstants.VISION_PASS,
            };

            return Login(guestModel);
        }

        public ApiItem Logout(LoginCheckingModel login, string bearerToken)
        {
            var method = "/auth/logout";
            return Post(method, login, bearerToken);
        }
        public ApiItem StillAlive(LoginCheckingModel login, string bearerToken)
        {
            var method = "/auth/StillAlive";
            return Post(method, login, bearerToken);
        }

        public MeltaZaApi(string serverURL, string ln = null)
        {
            this.serverURL = serverURL;
            this.ln = ln;
        }

        public ApiItem Get(string actionApi, string token = null)
        {
            return ApiMethods.Get(serverURL, actionApi, token, ln);
        }

        public ApiItem Post(string actionApi, object body, string token = null)
        {
            return ApiMethods.Post(serverURL, actionApi, body, token, ln);
        }

        public ApiItem Delete(string actionApi, string token = null)
        {
            return ApiMethods.Delete(serverURL, actionApi, token, ln);
        }

        public ApiItem CheckDeviceRights(string bearer, int serieId, string keyIdent)
        {
            // For example, serieId 5 and keyIdent "abc" give
            // /Device/CheckDeviceRights?serieId=5&keyIdent=abc. keyIdent is inserted unescaped, so
            // it must already be URL-safe.
            var method = string.Format("{0}?serieId={1}&keyIdent={2}", URLConstants.DEVICE_CHECKDEVICERIGHTS, serieId, keyIdent);
            return Get(method, bearer);
        }
    }
}
