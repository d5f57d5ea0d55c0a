/*
 * Process-wide static state. ServerClient casts Server to the URL string it posts to, so Server
 * must hold a string before any request is made.
 */
namespace Downloader
{
    public class GlobalSettings
    {
        public static object Device;
        public static object Firmware;
        public static object Config;
        public static object Server;
        public static bool IsConnected;
        public static bool IsDownloading;
        public static bool IsAuthenticated;
        public static bool IsVerifyEnabled;
        public static bool IsEraseEnabled;
        public static bool IsDebugMode;
        public static object MainWindow;
    }
}
