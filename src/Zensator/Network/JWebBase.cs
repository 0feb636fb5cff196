using Newtonsoft.Json;
using System;
using System.Net;

#if UNITY_SERVER != true
using Zensator.DreamBoardGame;
using UnityEngine;
#endif

namespace Zensator.Network
{
	public static partial class JWebBase
	{
		public static string BaseUrl { get; set; } = "http://127.0.0.1/api";
		
		static JWebBase()
		{
			ServicePointManager.DnsRefreshTimeout = 10 * 60 * 1000;
		}
		
		public static string MakeUrl(string base_url, string method_name, params string[] segments)
		{
			var ret = $"{base_url}/{method_name}";
			if (segments.Length != 0)
			{
				ret += "?";
				for (int i = 0; i < segments.Length; i += 2)
				{
					if (i > 0)
					{
						ret += "&";
					}
					ret +=  $"{segments[i]}={segments[i + 1]}";
				}
			}

			return ret;
		}

		public class WebJsonResponse<T>
		{
			public string Result { get; set; }
			public T Data { get; set; }
		}
	}

	/* class:responses */
	public static partial class JWebBase
	{
		/* response methods */
		public static string ParseWebResponse(string response)
		{
			var obj_res = JsonConvert.DeserializeObject<object[]>(response);
			// An empty answer (a failed request) gives no result.
			return obj_res?[0] as string;
		}

		public static (string, T) ParseWebResponse<T>(string response)
		{
			try
			{
				var obj_res = JsonConvert.DeserializeObject<object[]>(response);
				var result = obj_res[0] as string;
				if (obj_res.Length > 1)
				{
					var data = JsonConvert.DeserializeObject<T>(obj_res[1].ToString());
					return (result, data);
				}
				else
				{
					return (result, default(T));
				}
			}
			catch (Exception ex) {
				return (ex.Message, default(T));
			}
		}
	}
}
