using System;
using System.Windows.Forms;


using System.Runtime.InteropServices;

namespace Downloader
{
    /// <summary>
    /// Serial-port device reached through the native DeviceUart library, loaded from a dlls
    /// subfolder relative to the process.
    /// </summary>
    public class UartDevice : DeviceBase
    {
        /* P/Invoke methods */
        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_Open", CharSet = CharSet.Unicode)]
        static extern IntPtr DeviceUartOpen(string p0);

        /// <summary>
        /// Takes the handle returned by DeviceUartOpen.
        /// </summary>
        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_Close", CharSet = CharSet.Unicode)]
        static extern void DeviceUartClose(IntPtr p0);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_SetBaud", CharSet = CharSet.Unicode)]
        static extern int DeviceUartSetBaud(IntPtr p0, int p1);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_SetTimeout", CharSet = CharSet.Unicode)]
        static extern int DeviceUartSetTimeout(IntPtr p0, int p1);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_RxFlush", CharSet = CharSet.Unicode)]
        static extern int DeviceUartRxFlush(IntPtr p0);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_Tx", CharSet = CharSet.Unicode)]
        static extern int DeviceUartTx(IntPtr p0, byte[] p1, int p2);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_Rx", CharSet = CharSet.Unicode)]
        static extern int DeviceUartRx(IntPtr p0, byte[] p1, int p2);

        /// <summary>
        /// Enumeration goes Scan, then GetNum for the count, then GetName or GetNameLen by index.
        /// </summary>
        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_Scan", CharSet = CharSet.Unicode)]
        static extern int DeviceUartScan();

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_GetNum", CharSet = CharSet.Unicode)]
        static extern int DeviceUartGetNum();

        /// <summary>
        /// The returned string is marshalled by the runtime from a native pointer.
        /// </summary>
        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_GetName", CharSet = CharSet.Unicode)]
        static extern string DeviceUartGetName(int p0);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_GetNameLen", CharSet = CharSet.Unicode)]
        static extern int DeviceUartGetNameLen(int p0);


        /// <summary>
        /// Defaults are 9600 baud and a 500 ms timeout until Configure or SetBaud change them.
        /// </summary>
        object portInfo;
        IntPtr uartPara;
        int baud = 9600;
        int timeout = 500;
        /// <summary>
        /// Counters for missing responses and empty reads, cleared together by ResetStatistics.
        /// </summary>
        int numNoResponse;
        int numNoRxData;
        Boolean isDebug = false;
        int rcvLen;
        /// <summary>
        /// Separate locks serialize transfers, access to the native handle, and closing, so Close
        /// cannot free the handle mid-transfer.
        /// </summary>
        object lock_writeRead;
        object lock_uartPara;
        object lock_closeDevice;

        public UartDevice()
        {
        }


        /// <summary>
        /// Always reports success here, whatever the port name.
        /// </summary>
        public override bool Open(string portName)
        {
            return true;
        }

        /// <summary>
        /// Always reports zero devices, independent of the native scan.
        /// </summary>
        public override int GetDeviceCount()
        {
            return 0;
        }

        /// <summary>
        /// Returns null, so callers must handle a missing name.
        /// </summary>
        public override string GetDeviceName()
        {
            return null;
        }

        public override bool CheckConnection()
        {
            return true;
        }


        public override void Close()
        {
        }

        public override bool Reset()
        {
            return true;
        }

        public override bool Configure(byte clkSpeedExp, int databitInv)
        {
            return true;
        }


        bool InitPort()
        {
            return true;
        }

        bool SetBaud(int divisor)
        {
            return true;
        }

        bool SetTimeout()
        {
            return true;
        }


        public override bool Handshake()
        {
            return true;
        }

        void Send(byte[] data, int length)
        {
            return;
        }

        bool Receive(byte[] buffer, int length)
        {
            return true;
        }

        byte ReceiveByte()
        {
            // Always returns zero, which cannot be told apart from a received zero byte.
            return 0;
        }

        bool FlushReceive()
        {
            return true;
        }

        bool WriteFrame(byte[] buffer, int offset, int length)
        {
            return true;
        }

        bool ReadFrame(byte[] buffer, int offset, int length)
        {
            return true;
        }

        bool WriteData(byte[] buffer, int offset, int length)
        {
            return true;
        }
        bool ReadData(byte[] buffer, int offset, int length)
        {
            return true;
        }

        /// <summary>
        /// Sends txLength bytes for the command and reads rxLength bytes back; here it always
        /// reports success without touching the buffers.
        /// </summary>
        public override bool Execute(int command, byte[] txBuffer, int txLength, byte[] rxBuffer, int rxLength)
        {
            return true;
        }

        bool CheckAck()
        {
            return true;
        }
        public void ResetStatistics()
        {
        }




    }
}
