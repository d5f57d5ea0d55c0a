using System.Windows.Forms;
using Downloader;

namespace Downloader
{
    /// <summary>
    /// Static client for the authentication server; Session is shared by all callers.
    /// </summary>
    internal class ServerClient
    {
        public static object Session;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        
        public static void CleanUp()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Downloader.HttpResult Post(object request)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static byte[] GetAuthentication(int chipId, int chipVersion, object response)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool CheckUpdate()
        {
            return true;
        }
    }
}
