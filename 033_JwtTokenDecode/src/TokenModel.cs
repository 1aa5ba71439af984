/*
 * Holds the single Token field read from the login response JSON.
 */
namespace JwtTokenDecode
{
    public class TokenModel
    {
        public string Token { get; set; }
    }
}
