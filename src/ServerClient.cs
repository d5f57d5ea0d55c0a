/*
 * Exchanges JSON with the server over HTTP. One WebClient is created on first use and reused by
 * every Post until CleanUp disposes it; the next Post then makes a new one. GetAuthentication and
 * CheckUpdate both go through Post, and both treat a failed or unreadable exchange as no answer.
 */
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Downloader
{
    internal class ServerClient
    {
        /// <summary>
        /// In this file it only ever holds a WebClient, which Post and CleanUp cast it to.
        /// </summary>
        public static object Session;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        
        public static void CleanUp()
        {
            if (Session != null)
            {
                ((WebClient)Session).Dispose();
                Session = null;
            }
        }

        /// <summary>
        /// Posts the request as JSON to GlobalSettings.Server; null when the server can't be
        /// reached or its answer isn't JSON.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static HttpResult Post(object request)
        {
            if (Session == null)
            {
                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                Session = client;
            }
            WebClient session = (WebClient)Session;
            try
            {
                session.Headers[HttpRequestHeader.ContentType] = "application/json";
                string answer = session.UploadString((string)GlobalSettings.Server, JsonConvert.SerializeObject(request));
                // Fields missing from the reply keep their defaults: result false, version empty,
                // authent null.
                return JsonConvert.DeserializeObject<HttpResult>(answer);
            }
            catch (WebException)
            {
                return null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static byte[] GetAuthentication(int chipId, int chipVersion, object response)
        {
            AuthenticateStruct request = new AuthenticateStruct();
            request.chipid = chipId;
            request.chipver = chipVersion;
            // The cast throws unless response is a byte array or null. Json.NET writes a byte
            // array as a Base64 string.
            request.authent = (byte[])response;
            HttpResult result = Post(request);
            if (result == null || !result.result)
            {
                return null;
            }
            // This can still be null when result is true but the reply carries no authent.
            return result.authent;
        }

        /// <summary>
        /// False only when the server names a newer version than the program's.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool CheckUpdate()
        {
            HttpResult request = new HttpResult();
            request.action = "update";
            request.version = Application.ProductVersion;
            HttpResult result = Post(request);
            Version latest;
            // No reply, or a version that doesn't parse, such as the empty default, counts as up
            // to date.
            if (result == null || !Version.TryParse(result.version, out latest))
            {
                return true;
            }
            return latest <= new Version(Application.ProductVersion);
        }
    }
}
