/*
 * Sends one HTTP GET or POST on a background task via NZCore's async manager and hands the outcome
 * back through the callback, which is always queued onto the main thread. Headers come from
 * headerDic, and for POST the body is bodyDic serialized as JSON. Success delivers the response
 * body decoded as UTF-8. Any exception, including an HTTP error status that makes GetResponse
 * throw, delivers false with the exception message.
 */
using System;
using System.Collections.Generic;
using System.IO;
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

						// bodyDic is read only for POST; GET sends no body.
						string bodyString = NZJson.ObjectToJson(bodyDic);
						byte[] postBytes = Encoding.UTF8.GetBytes(bodyString);
						
						request.ContentType = "application/json";
						request.ContentLength = postBytes.Length;

						request.GetRequestStream().Write(postBytes, 0, postBytes.Length);
						request.GetRequestStream().Close();
					}

					HttpWebResponse response = (HttpWebResponse)request.GetResponse();
					using (response)
					{

					// Without a declared Content-Length the whole stream is read; a short stream leaves trailing zero bytes
					// in the decoded text.
					var responseStream = response.GetResponseStream();
					byte[] bytes = response.ContentLength >= 0 ? new byte[response.ContentLength] : ReadToEnd(responseStream);

					int offset = 0;
					// With a declared length this loop fills the buffer. After ReadToEnd the
					// stream is already drained, so the first Read returns 0 and the loop exits
					// with the copied bytes intact.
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
				}
				catch (Exception ex)
				{
					NZDebug.Exception( ex );
					NZCore.instance.asyncManager.QueueOnMainThread( () =>
					{
						callback(false, ex.Message);
					} );
				}
			} );
		}

		/// <summary>
		/// Copies the stream in 4096-byte chunks until Read returns 0 and returns exactly the bytes
		/// read.
		/// </summary>
		private static byte[] ReadToEnd ( Stream stream )
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				byte[] buffer = new byte[4096];
				int read;
				while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					memoryStream.Write(buffer, 0, read);
				}
				return memoryStream.ToArray();
			}
		}
	}
}
