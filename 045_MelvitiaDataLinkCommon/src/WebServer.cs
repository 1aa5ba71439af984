using System;
using System.Net;
using System.Text;
using System.Threading;

namespace Melvitia.DataLinkCommon
{
	/// <summary>
	/// Small HTTP server: every request under the prefix gets the text that responder makes of it.
	/// </summary>
	public class WebServer
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly Func<HttpListenerRequest, string> responder;

		public WebServer(Func<HttpListenerRequest, string> responder, string prefix)
		{
			this.responder = responder;
			listener.Prefixes.Add(prefix);
		}

		/// <summary>
		/// Starts listening; requests are answered on a pool thread until Stop.
		/// </summary>
		public void Run()
		{
			listener.Start();
			ThreadPool.QueueUserWorkItem(o =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext ctx;
					try
					{
						ctx = listener.GetContext();
					}
					catch (Exception)
					{
						return;	// stopped
					}

					try
					{
						byte[] buf = Encoding.UTF8.GetBytes(responder(ctx.Request));
						ctx.Response.ContentType = "text/plain; charset=utf-8";
						ctx.Response.ContentLength64 = buf.Length;
						ctx.Response.OutputStream.Write(buf, 0, buf.Length);
					}
					catch (Exception)
					{
						ctx.Response.StatusCode = 500;
					}
					finally
					{
						ctx.Response.OutputStream.Close();
					}
				}
			});
		}

		public void Stop()
		{
			listener.Stop();
			listener.Close();
		}
	}
}
