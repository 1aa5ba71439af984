/*
 * Runs the MeltaZaApi client against an in-process HttpListener on a free loopback port and
 * records each request's method, path, Authorization header, and the ClientId and Email from its
 * JSON body. The server answers three requests in order: login, keep-alive, logout. The recorded
 * lines show that only the login goes without a bearer token and only it carries the email.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ElleRa.API.MeltaZaActions;
using ElleRa.API.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Melvitia.Tests.ElleRaApi
{
    public class MeltaZaApiTests
    {
        [Fact]
        public void LoginStillAliveAndLogoutReachTheServer()
        {
            // Binding to port 0 lets the system choose a free port, which is read back and
            // released so the HttpListener can take it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();

            var seen = new List<string>();
            using (var server = new HttpListener())
            {
                server.Prefixes.Add($"http://127.0.0.1:{port}/");
                server.Start();
                Task serving = Task.Run(() =>
                {
                    for (int i = 0; i < 3; i++)
                    {
                        HttpListenerContext ctx = server.GetContext();
                        string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        var json = JObject.Parse(body);
                        // The serving task writes seen while the test thread reads it, hence the
                        // lock; a missing header or JSON field prints as empty, giving the double
                        // spaces in the expected lines.
                        lock (seen) seen.Add($"{ctx.Request.HttpMethod} {ctx.Request.Url.AbsolutePath} {ctx.Request.Headers["Authorization"]} {json["ClientId"]} {json["Email"]}");
                        bool login = ctx.Request.Url.AbsolutePath == "/auth/login";
                        // Login answers 401 unless the password is secret; the other paths always
                        // get 200 and an empty JSON object.
                        ctx.Response.StatusCode = login && (string)json["Password"] != "secret" ? 401 : 200;
                        byte[] answer = Encoding.UTF8.GetBytes(login ? "{\"token\":\"T1\"}" : "{}");
                        ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                        ctx.Response.Close();
                    }
                });

                var api = new MeltaZaApi($"http://127.0.0.1:{port}", "en");
                var login = api.Login("user@example.com", "secret", "client-1", "Vision");
                Assert.Equal(HttpStatusCode.OK, login.Response.Status);
                Assert.Equal("T1", (string)JObject.Parse(login.Response.Data)["token"]);
                Assert.Equal("Method POST /auth/login", login.ToShortString());
                Assert.Contains("payload: {\"Email\":\"user@example.com\"", login.ToString());

                var client = new LoginCheckingModel { ClientId = "client-1", ClientName = "Vision" };
                Assert.Equal(HttpStatusCode.OK, api.StillAlive(client, "T1").Response.Status);
                Assert.Equal(HttpStatusCode.OK, api.Logout(client, "T1").Response.Status);
                // The wait is capped at ten seconds so a client that sent fewer than three
                // requests cannot hang the test; the comparison of seen then fails instead.
                serving.Wait(10000);
            }

            Assert.Equal(new[]
            {
                "POST /auth/login  client-1 user@example.com",
                "POST /auth/StillAlive bearer T1 client-1 ",
                "POST /auth/logout bearer T1 client-1 ",
            }, seen);
        }
    }
}
