/*
 * Login body that adds email and password to the inherited client fields.
 */
using System.Web;

namespace ElleRa.API.Models
{
    public class LoginModel : LoginCheckingModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
