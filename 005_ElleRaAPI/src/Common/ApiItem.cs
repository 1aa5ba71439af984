/*
 * Records one HTTP call made through ApiMethods (verb, path, JSON body and response), with helpers
 * that format it as text for logging.
 */
using ElleRa.API.Models;

namespace ElleRa.API.Common
{
    public class ApiItem
    {
        public string MethodType { get; set; }
        public string MethodName { get; set; }
        public string Payload { get; set; }
        public ResponseModel Response { get; set; }

        public string ToShortString()
        {
            return "Method " + MethodType + " " + MethodName;
        }

        public string ToShortStringWithStatus()
        {
            // Reads Response.Status, so Response must already be set; ApiMethods.Common fills it
            // on every item it returns.
            return string.Format("{0} status: {1}", ToShortString(), Response.Status);
        }

        public override string ToString()
        {
            string retVal = ToShortString() + " ";
            // Payload is null for GET and DELETE calls, so the payload line appears only for calls
            // that sent a body.
            if(string.IsNullOrWhiteSpace(Payload) == false)
                retVal += "\npayload: " + Payload + "\n";
            retVal += string.Format("response: {0}", Response.Status);
            return retVal;
        }
    }
}
