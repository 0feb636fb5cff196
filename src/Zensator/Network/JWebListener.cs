using System;
using System.Threading.Tasks;
using System.Net;
using System.Text;
using Newtonsoft.Json;

#if UNITY_SERVER != true
using UnityEngine;
#endif

namespace Zensator.Network
{
	public class JWebListener
	{
		protected HttpListener _http_listener;
		public bool StartHttpListener(int port)
		{
			_http_listener = new HttpListener();
			_http_listener.Prefixes.Add($"http://*:{port}/");
			try
			{
				ServicePointManager.DefaultConnectionLimit = 30;
				_http_listener.Start();
			}
			catch (HttpListenerException ex)
			{
				JLogger.Write("Server Start Fail.");
				JLogger.Write("Please check administrator rights or port numbers.");
				JLogger.Write(ex.ToString());
				Console.Read();
				return false;
			}

		    Task.Run(() =>
		    {
	            while (true)
	            {
	                var ctx = _http_listener.GetContext();
	                Task.Run(async () =>
	                {
	                    HttpStatusCode ret = HttpStatusCode.Accepted;
	                    if (ctx.Request.HttpMethod == "POST")
	                    {
	                        ret = await ReadDataPost(ctx);
	                    }
	                    else
	                    {
	                        ret = ReadDataGet(ctx);
	                    }

	                    byte[] p_buffer = System.Text.Encoding.UTF8.GetBytes(ret.ToString());
	                    ctx.Response.StatusCode = (int) ret;
	                    ctx.Response.ContentEncoding = Encoding.UTF8;
	                    ctx.Response.ContentLength64 = p_buffer.Length;
	                    ctx.Response.OutputStream.Write(p_buffer, 0, p_buffer.Length);
	                    ctx.Response.OutputStream.Close();
	                    ctx.Response.Close();
	                });
	            }	            
		    });

			return true;
		}
		
		protected virtual HttpStatusCode ReadDataGet(HttpListenerContext ctx)
		{
		    return HttpStatusCode.OK;
		}
		
		protected virtual async Task<HttpStatusCode> ReadDataPost(HttpListenerContext ctx)
		{
		    return await Task.Run(() =>
		    {
		        return HttpStatusCode.OK;
		    });
		}

		public class Document : Attribute
		{
			public string Name;
			public Document(string s)
			{
				Name = s;
			}
		}
	}
}
