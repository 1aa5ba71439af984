/*
 * Client identification sent as the body of logout and still-alive posts.
 */
using System.Web;

namespace ElleRa.API.Models
{
    public class LoginCheckingModel
    {
        public string ClientId { get; set; }
        public string ClientName { get; set; }
    }
}
