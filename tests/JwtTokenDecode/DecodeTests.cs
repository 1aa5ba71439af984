/*
 * Builds a signed JWT with an orgId claim and an expiry and wraps it in login-response JSON. It
 * checks that ParseLoginResponse returns the token, organisation number and expiry, and that a
 * non-token gives false with null outputs.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace Melvitia.Tests.JwtTokenDecode
{
    public class DecodeTests
    {
        [Fact]
        public void LoginResponseGivesTokenOrganisationAndExpiry()
        {
            // The expiry has no fractional seconds because JWT exp holds whole seconds; a time
            // with milliseconds would not compare equal after parsing.
            var expires = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            var key = new SymmetricSecurityKey(new byte[32]);
            var jwt = new JwtSecurityToken(claims: new[] { new Claim("orgId", "42") }, notBefore: expires.AddDays(-1), expires: expires,
                signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
            string token = new JwtSecurityTokenHandler().WriteToken(jwt);

            Assert.True(global::JwtTokenDecode.Decode.ParseLoginResponse("{\"token\":\"" + token + "\"}", out string readToken, out int orgId, out DateTime? expiry));
            Assert.Equal(token, readToken);
            Assert.Equal(42, orgId);
            Assert.Equal(expires, expiry);

            Assert.False(global::JwtTokenDecode.Decode.ParseLoginResponse("{\"token\":\"not a token\"}", out readToken, out orgId, out expiry));
            Assert.Null(readToken);
            Assert.Null(expiry);
        }
    }
}
