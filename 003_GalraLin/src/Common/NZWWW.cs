using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.Common
{
	/// <summary>
	/// Respond with requested url by HTTP method
	/// </summary>

	internal sealed class NZWWW
	{
		public enum NZHttpMethod
		{
			Get,
			Post
		}

		public NZWWW ()
		{
		}

		/// <param name="url">Request URL</param>
		/// <param name="callback">Callback (bool success, string response)</param>
		public static void Request ( string url, NZHttpMethod method, Dictionary<string, string> headerDic, Dictionary<string, object> bodyDic, Action<bool, string> callback )
		{
			NZDebug.Verbose ( "NZWWW::Request - " + url );

			// All network work runs off the main thread; callback is always invoked on the main
			// thread, once.
			NZCore.instance.asyncManager.RunAsync ( () =>
			{
				try
				{
					WebRequest request = WebRequest.Create(url);

					if (headerDic != null)
					{
						foreach (KeyValuePair<string, string> kvp in headerDic)
						{
							request.Headers.Add(kvp.Key, kvp.Value);
						}
					}

					if (method == NZHttpMethod.Get)
					{
						request.Method = "GET";
					}
					else if (method == NZHttpMethod.Post)
					{
						request.Method = "POST";

						string bodyString = NZJson.ObjectToJson(bodyDic);
						byte[] postBytes = Encoding.UTF8.GetBytes(bodyString);
						
						request.ContentType = "application/json";
						request.ContentLength = postBytes.Length;

						// ContentLength must be set before the request stream is opened.
						request.GetRequestStream().Write(postBytes, 0, postBytes.Length);
						request.GetRequestStream().Close();
					}

					HttpWebResponse response = (HttpWebResponse)request.GetResponse();

					// Assumes a declared Content-Length; a short stream leaves trailing zero bytes
					// in the decoded text.
					byte[] bytes = new byte[response.ContentLength]; 

					var responseStream = response.GetResponseStream();
					int offset = 0;
					while (offset < bytes.Length)
					{
						int read = responseStream.Read(bytes, offset, bytes.Length - offset);
						if (read <= 0)
						{
							break;
						}
						offset += read;
					}

					NZCore.instance.asyncManager.QueueOnMainThread( () =>
					{
						callback(true, Encoding.UTF8.GetString(bytes));
					} );
				}
				catch (Exception ex)
				{
					NZDebug.Exception( ex );
					NZCore.instance.asyncManager.QueueOnMainThread( () =>
					{
						// On failure the callback gets the exception message instead of a body.
						callback(false, ex.Message);
					} );
				}
			} );
		}
	}
}
