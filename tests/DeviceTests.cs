/*
 * Drives UartDevice through the DEVICEUART_PORTS environment variable, which lists the
 * comma-separated port names a scan reports. One test clicks through MainForm; the other calls the
 * device directly, checking that Execute echoes tx into rx.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Downloader.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void ConnectFromTheMainWindow()
        {
            using (MainForm form = new MainForm())
            {
                // The indexes follow the Add order in the MainForm constructor: button first,
                // label second.
                Button connect = (Button)form.Controls[0];
                Label status = (Label)form.Controls[1];
                form.Show();

                Environment.SetEnvironmentVariable("DEVICEUART_PORTS", "COM1");
                connect.PerformClick();
                Assert.Equal("已连接 COM1", status.Text);
                Assert.True(GlobalSettings.IsConnected);

                // An empty list makes GetDeviceCount zero, so the click ends at the not-found text
                // with IsConnected false.
                Environment.SetEnvironmentVariable("DEVICEUART_PORTS", "");
                connect.PerformClick();
                Assert.Equal("未找到设备", status.Text);
                Assert.False(GlobalSettings.IsConnected);
            }
        }

        [Fact]
        public void DeviceScansOpensAndExecutes()
        {
            Environment.SetEnvironmentVariable("DEVICEUART_PORTS", "COM3,COM4");
            DeviceBase device = new UartDevice();
            Assert.Equal(2, device.GetDeviceCount());
            Assert.Equal("COM3", device.GetDeviceName());
            // A port missing from the list fails to open and leaves no connection.
            Assert.False(device.Open("COM9"));
            Assert.False(device.CheckConnection());

            Assert.True(device.Open("COM3"));
            Assert.True(device.Handshake());
            byte[] tx = { 0x10, 0x20, 0x00, 0xFF };
            byte[] rx = new byte[4];
            Assert.True(device.Execute(0x30, tx, tx.Length, rx, rx.Length));
            Assert.Equal(tx, rx);

            // Execute must still echo after Configure and after Reset.
            Assert.True(device.Configure(3, 1));
            rx = new byte[4];
            Assert.True(device.Execute(0x30, tx, tx.Length, rx, rx.Length));
            Assert.Equal(tx, rx);

            Assert.True(device.Reset());
            rx = new byte[4];
            Assert.True(device.Execute(0x30, tx, tx.Length, rx, rx.Length));
            Assert.Equal(tx, rx);

            // A tx length of 2 against an rx length of 3 is refused.
            Assert.False(device.Execute(0x30, tx, 2, new byte[3], 3));
            device.Close();
            Assert.False(device.CheckConnection());
            Assert.False(device.Execute(0x30, tx, tx.Length, rx, rx.Length));
            // Clearing the list keeps these ports out of later tests.
            Environment.SetEnvironmentVariable("DEVICEUART_PORTS", "");
        }
    }
}
