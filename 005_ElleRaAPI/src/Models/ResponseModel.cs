/*
 * Status code and raw body text of a response, filled in by ApiMethods.Common.
 */
using System.Net;
using System.Web;

namespace ElleRa.API.Models
{
    public class ResponseModel
    {
        public HttpStatusCode Status { get; set; }
        public string Data { get; set; }
    }
}
