/*
 * Starts a Python HTTP script on a free loopback port and points GlobalSettings.Server at it, then
 * checks ServerClient against its replies.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Downloader.Tests
{
    public class ServerClientTests
    {
        /// <summary>
        /// Starts stubs/auth_server.py on a free loopback port and points GlobalSettings.Server at it.
        /// </summary>
        static Process StartServer(string version)
        {
            // Port 0 lets the system pick a free port; the listener is stopped so the script can
            // bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "auth_server.py");
            // The script takes the port and the version it will report.
            Process server = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + port + " " + version) { UseShellExecute = false });
            // Tries to connect up to 100 times at 100 ms until the script is listening.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            GlobalSettings.Server = "http://127.0.0.1:" + port + "/";
            return server;
        }

        [Fact]
        public void CheckUpdateIsFalseOnlyWhenTheServerHasANewerVersion()
        {
            using (Process server = StartServer("99.0"))
            {
                // A server version of "99.0" counts as newer, so CheckUpdate returns false; an
                // empty version returns true.
                Assert.False(ServerClient.CheckUpdate());
                server.Kill();
            }
            using (Process server = StartServer(""))
            {
                Assert.True(ServerClient.CheckUpdate());
                server.Kill();
            }
            ServerClient.CleanUp();
        }

        [Fact]
        public void TheStandInRefusesEveryChip()
        {
            AuthenticateStruct request = new AuthenticateStruct();
            request.chipid = 0x1234;
            request.chipver = 2;
            request.authent = new byte[] { 1, 2, 3 };
            using (Process server = StartServer(""))
            {
                // A refused chip gives a null authentication.
                Assert.Null(ServerClient.GetAuthentication(request.chipid, request.chipver, request.authent));
                HttpResult result = ServerClient.Post(request);
                // Post returns an HttpResult whose result is false and whose msg carries the
                // refusal text.
                Assert.False(result.result);
                Assert.Equal("芯片未获授权", result.msg);
                server.Kill();
                // Waiting for exit ensures no server answers the next Post.
                server.WaitForExit();
            }
            // With no server running, Post returns null.
            Assert.Null(ServerClient.Post(request));
            ServerClient.CleanUp();
        }
    }
}
