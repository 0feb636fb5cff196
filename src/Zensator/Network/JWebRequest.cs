using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

#if UNITY_SERVER != true
using UnityEngine.Networking;
#endif

namespace Zensator.Network
{
    // original web request
	public static class JWebRequest
	{
		public static async Task<string> SendWebMessage(eWebRequestMethod method_type, string method_name, params string[] parameters)
		{
			var request_url = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name, parameters);

			string response = "";
			switch (method_type)
			{
				case eWebRequestMethod.Get:
				    response = await JWebClient.GetStringAsync(request_url);
				    break;
				case eWebRequestMethod.Delete:
				    response = await JWebClient.DeleteStringAsync(request_url);
				    break;
				default:
					return "WrongUse";
			}
			return JWebBase.ParseWebResponse(response);
		}

		public static async Task<string> SendWebMessage(eWebRequestMethod method_type, string method_name, object data)
		{
			var request_url = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name);

			var content = JWebClient.MakeJsonContent(data);
			
			string response = "";
			switch (method_type)
			{
				case eWebRequestMethod.Post:
				    response = await JWebClient.PostStringAsync(request_url, content);
				    break;
				case eWebRequestMethod.Put:
				    response = await JWebClient.PutStringAsync(request_url, content);
				    break;
				case eWebRequestMethod.Patch:
				    response = await JWebClient.PatchStringAsync(request_url, content);
				    break;
				default:
					return "WrongUse";
			}
			return JWebBase.ParseWebResponse(response);
		}

		public static async Task<(string, T)> SendWebMessage<T>(eWebRequestMethod method_type, string method_name, params string[] parameters)
		{
			var request_url = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name, parameters);

			string response = "";
			switch (method_type)
			{
				case eWebRequestMethod.Get:
				    response = await JWebClient.GetStringAsync(request_url);
				    break;
				case eWebRequestMethod.Delete:
				    response = await JWebClient.DeleteStringAsync(request_url);
				    break;
				default:
					return ("WrongUse", default(T));
			}
			return JWebBase.ParseWebResponse<T>(response);
		}

		public static async Task<(string, T)> SendWebMessage<T>(eWebRequestMethod method_type, string method_name, object data)
		{
			var request_url = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name);

			var content = JWebClient.MakeJsonContent(data);
			string response = "";
			switch (method_type)
			{
				case eWebRequestMethod.Post:
					response = await JWebClient.PostStringAsync(request_url, content);
				    break;
				case eWebRequestMethod.Put:
					response = await JWebClient.PutStringAsync(request_url, content);
				    break;
				case eWebRequestMethod.Patch:
					response = await JWebClient.PatchStringAsync(request_url, content);
				    break;
				default:
					return ("WrongUse", default(T));
			}
			return JWebBase.ParseWebResponse<T>(response);
		}
    }

#if UNITY_SERVER != true
    // [UnityEngine]
    public class JUnityWebRequest
    {
        public static async Task<DownloadHandler> SendWebRequest(UnityWebRequest req)
        {
            await req.SendWebRequest();

            // error check
            if (req.result == UnityWebRequest.Result.ConnectionError)
            {
                JLogger.WriteError(req.error);
                return null;
            }
            return req.downloadHandler;
        }
        
	    // Get Response Only
	    public static async Task<string> SendWebMessageText(eWebRequestMethod method_type, string method_name, params string[] parameters)
	    {
		    var request_url = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name, parameters);
		    
		    UnityWebRequest req = null;
		    switch (method_type)
		    {
			    case eWebRequestMethod.Get:
					req = UnityWebRequest.Get(request_url);
					break;
			    case eWebRequestMethod.Post:
				    var post_data = parameters.Length == 0 ? "" : parameters[0];
					req = UnityWebRequest.Post(request_url, post_data);
				    break;
				default:
					return "";
		    }
		    using (req)
		    {
			    var dh = await SendWebRequest(req);
			    return dh != null ? dh.text : "";
		    }
	    }

	    public static async Task<string> SendWebMessage(eWebRequestMethod method_type, string method_name, params string[] parameters)
	    {
		    var response = await SendWebMessageText(method_type, method_name, parameters);
		    return JWebBase.ParseWebResponse(response);
	    }
	    
	    public static async Task<(string, T)> SendWebMessage<T>(eWebRequestMethod method_type, string method_name, params string[] parameters)
	    {
			var response = await SendWebMessageText(method_type, method_name, parameters);
			return JWebBase.ParseWebResponse<T>(response);
	    }


	    // Table Version
	    public static async Task<string> SendWebMessageText(eWebRequestMethod method_type, string method_name, object data1, object data2 = null)
	    {
		    var request_url = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name);

		    UnityWebRequest req = null;
		    switch (method_type)
		    {
			    case eWebRequestMethod.Get:
					req = UnityWebRequest.Get(request_url);
					break;
			    case eWebRequestMethod.Post:
					var dic_param = data1 as Dictionary<string, string>;
					var multipart_list = data1 as List<IMultipartFormSection>;
					var multipart_raw_data = data2 as byte[];
					if (dic_param != null)
					{
						req = UnityWebRequest.Post(request_url, dic_param);
					}
					else if (multipart_list != null && multipart_raw_data != null) 
					{
						req = UnityWebRequest.Post(request_url, multipart_list, multipart_raw_data);
					}
					else if (multipart_list != null)
					{
						req = UnityWebRequest.Post(request_url, multipart_list);
					}
				    break;
			    case eWebRequestMethod.Put:
				    var str_param = data1 as string;
				    var raw_param = data1 as byte[];
				    if (str_param != null)
				    {
					    req = UnityWebRequest.Put(request_url, str_param);
				    }
				    else if(raw_param != null)
				    {
					    req = UnityWebRequest.Put(request_url, raw_param);
				    }
				    break;
			    default:
				    return "";
		    }
		    using (req)
		    {
			    var dh = await SendWebRequest(req);
			    return dh != null ? dh.text : "";
		    }
	    }

	    public static async Task<string> SendWebMessage(eWebRequestMethod method_type, string method_name, object data1, object data2 = null)
	    {
		    var response = await SendWebMessageText(method_type, method_name, data1, data2);
		    return JWebBase.ParseWebResponse(response);
	    }

	    public static async Task<(string, T)> SendWebMessage<T>(eWebRequestMethod method_type, string method_name, object data1, object data2 = null)
	    {
		    var response = await SendWebMessageText(method_type, method_name, data1, data2);
		    return JWebBase.ParseWebResponse<T>(response);
	    }
    }
#endif
}
