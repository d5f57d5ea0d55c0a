/*
 * Builds a window with a connect button and a status label, and at construction stores itself, a
 * new UartDevice and the configured server address in GlobalSettings. Once loaded it asks
 * ServerClient for an update, and on close it closes the device and calls ServerClient.CleanUp.
 * Each click rescans and connects to the first port found.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Downloader
{
    /// <summary>
    /// Main window: connects to the device and asks the server for a newer version at start.
    /// </summary>
    public class MainForm : Form
    {
        DeviceBase device;
        Button connectButton;
        Label statusLabel;

        public MainForm()
        {
            Text = Application.ProductName;
            connectButton = new Button();
            connectButton.Text = "连接";
            connectButton.Location = new Point(12, 12);
            connectButton.Click += new EventHandler(connectButton_Click);
            statusLabel = new Label();
            statusLabel.Location = new Point(12, 48);
            statusLabel.AutoSize = true;
            Controls.Add(connectButton);
            Controls.Add(statusLabel);

            GlobalSettings.MainWindow = this;
            device = new UartDevice();
            GlobalSettings.Device = device;
            // ServerClient reads the address from GlobalSettings.Server, which comes from the
            // "Server" app setting.
            GlobalSettings.Server = ConfigurationManager.AppSettings["Server"];
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // CheckUpdate returns false when the server reports a newer version, so the message
            // shows only in that case.
            if (!ServerClient.CheckUpdate())
            {
                MessageBox.Show(this, "发现新版本", Application.ProductName);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            device.Close();
            ServerClient.CleanUp();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Connects from a closed port to the first device the scan finds.
        /// </summary>
        void connectButton_Click(object sender, EventArgs e)
        {
            // Closing first means every click starts from a closed port, and IsConnected stays
            // false unless this attempt succeeds.
            device.Close();
            GlobalSettings.IsConnected = false;
            if (device.GetDeviceCount() == 0)
            {
                statusLabel.Text = "未找到设备";
                return;
            }
            string portName = device.GetDeviceName();
            // The && skips Handshake when Open fails.
            GlobalSettings.IsConnected = device.Open(portName) && device.Handshake();
            if (GlobalSettings.IsConnected)
            {
                statusLabel.Text = "已连接 " + portName;
            }
            else
            {
                // Releases a port that opened but failed the handshake.
                device.Close();
                statusLabel.Text = "连接失败";
            }
        }
    }
}
