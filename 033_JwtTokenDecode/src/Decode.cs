/*
 * Turns a JSON login response into its token string, the integer in the token's orgId claim and
 * the token's expiry time, reporting success through the return value rather than by throwing.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;

namespace JwtTokenDecode
{
    public static class Decode
    {
        public static bool ParseLoginResponse(
            string data, 
            out string token, 
            out int orgId, 
            out DateTime? tokenExpiryDt )
        {
            // Any failure lands in the catch, which resets every output and returns false: bad
            // JSON, a missing or unreadable token, an absent orgId claim or a non-integer value.
            try
            {
                TokenModel model = Newtonsoft.Json.JsonConvert.DeserializeObject<TokenModel>(data);

                var handler = new JwtSecurityTokenHandler();
                var tokenInfo = handler.ReadToken(model.Token) as JwtSecurityToken;
                Claim orgClaim = tokenInfo.Claims.FirstOrDefault(claim => claim.Type == "orgId");
                orgId = int.Parse(orgClaim.Value);

                token = model.Token;
                tokenExpiryDt = tokenInfo.ValidTo;

                return true;
            }
            catch
            {
                token = null;
                orgId = 0;
                tokenExpiryDt = null;
                return false;
            }
        }
    }
}
