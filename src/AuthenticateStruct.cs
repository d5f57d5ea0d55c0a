/*
 * Shapes sent to and read back from the server as JSON, for update checks, chip authentication and
 * every reply.
 */
namespace Downloader
{
    public class HttpResult
    {
        public string action;
        public bool result;
        public string version = "";
        public string msgid;
        public string msg;
        public byte[] authent;
    }
    public class AuthenticateStruct
    {
        public int chipid;
        public int chipver;
        public byte[] authent;
    }
}
