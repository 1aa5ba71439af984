/*
 * Sends one synchronous HTTP request and captures the result as an ApiItem. Get, Post and Delete
 * only choose the verb and body and forward to Common. Common builds the full URI, adds optional
 * Accept-Language and bearer headers, serializes the body to JSON, then blocks until the response
 * and its body text have been read. One HttpClient is shared by every call, and all per-call data
 * is set on the request message rather than on the client.
 */
using ElleRa.API.Models;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace ElleRa.API.Common
{
    public static class ApiMethods
    {
        private static readonly HttpClient client = new HttpClient();

        public static ApiItem Get(string serverURL, string actionApi, string token = null, string ln = null)
        {
            return Common(HttpMethod.Get, serverURL, actionApi, null, token, ln);
        }

        public static ApiItem Post(string serverURL, string actionApi, object body, string token = null, string ln = null)
        {
            return Common(HttpMethod.Post, serverURL, actionApi, body, token, ln);
        }

        public static ApiItem Delete(string serverURL, string actionApi, string token = null, string ln = null)
        {
            return Common(HttpMethod.Delete, serverURL, actionApi, null, token, ln);
        }

        public static ApiItem Common(HttpMethod httpMethod, string serverURL, string actionApi, object body, string token, string ln = null)
        {
            HttpRequestMessage request = new HttpRequestMessage()
            {
                Method = new HttpMethod(httpMethod.Method),
                RequestUri = new Uri(serverURL + actionApi),
            };

            if (ln != null)
            {
                request.Headers.AcceptLanguage.Add(new StringWithQualityHeaderValue(ln));
            }

            if(token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("bearer", token);
            }
            string payload = null;
            if(body != null)
            {
                payload = JsonConvert.SerializeObject(body);
                request.Content = new StringContent(payload, Encoding.UTF8, "application/json");
            }

            // Blocks the calling thread. An HTTP error status does not throw and is just stored in
            // Status, while a transport failure surfaces as an AggregateException from Result.
            var result = client.SendAsync(request);
            var resultData = result.Result;
            return new ApiItem
            {
                MethodType = httpMethod.Method,
                MethodName = actionApi,
                Payload = payload,
                Response = new ResponseModel { Status = resultData.StatusCode, Data = resultData.Content.ReadAsStringAsync().Result }
            };
        }


    }

}
