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
        static extern IntPtr DeviceUartOpen(string portName);

        /// <summary>
        /// Takes the handle returned by DeviceUartOpen.
        /// </summary>
        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_Close", CharSet = CharSet.Unicode)]
        static extern void DeviceUartClose(IntPtr handle);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_SetBaud", CharSet = CharSet.Unicode)]
        static extern int DeviceUartSetBaud(IntPtr handle, int baud);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_SetTimeout", CharSet = CharSet.Unicode)]
        static extern int DeviceUartSetTimeout(IntPtr handle, int timeout);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_RxFlush", CharSet = CharSet.Unicode)]
        static extern int DeviceUartRxFlush(IntPtr handle);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_Tx", CharSet = CharSet.Unicode)]
        static extern int DeviceUartTx(IntPtr handle, byte[] buffer, int length);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_Rx", CharSet = CharSet.Unicode)]
        static extern int DeviceUartRx(IntPtr handle, byte[] buffer, int length);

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
        static extern string DeviceUartGetName(int index);

        [DllImport("dlls\\DeviceUart.dll", EntryPoint = "deviceUart_GetNameLen", CharSet = CharSet.Unicode)]
        static extern int DeviceUartGetNameLen(int index);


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

        /// <summary>
        /// Wire protocol: SYN is answered with ACK; a command goes out as its byte, then a frame
        /// (payload length, low byte first, and the payload), and is answered with ACK and the reply.
        /// </summary>
        const byte SYN = 0x16;
        const byte ACK = 0x06;
        const int CMD_RESET = 0x01;
        const int CMD_CONFIGURE = 0x02;
        /// <summary>
        /// The link's rate is this clock divided by the divisor given to SetBaud.
        /// </summary>
        const int BASE_BAUD = 921600;

        public UartDevice()
        {
            lock_writeRead = new object();
            lock_uartPara = new object();
            lock_closeDevice = new object();
        }


        /// <summary>
        /// False when the native library gives no handle for the name.
        /// </summary>
        public override bool Open(string portName)
        {
            uartPara = DeviceUartOpen(portName);
            if (uartPara == IntPtr.Zero)
            {
                return false;
            }
            portInfo = portName;
            return InitPort();
        }

        public override int GetDeviceCount()
        {
            if (DeviceUartScan() == 0)
            {
                return 0;
            }
            return DeviceUartGetNum();
        }

        /// <summary>
        /// The first port the last scan found, or null when it found none.
        /// </summary>
        public override string GetDeviceName()
        {
            if (DeviceUartGetNameLen(0) <= 0)
            {
                return null;
            }
            return DeviceUartGetName(0);
        }

        public override bool CheckConnection()
        {
            return uartPara != IntPtr.Zero;
        }


        public override void Close()
        {
            lock (lock_closeDevice)
            {
                lock (lock_uartPara)
                {
                    if (uartPara != IntPtr.Zero)
                    {
                        DeviceUartClose(uartPara);
                        uartPara = IntPtr.Zero;
                    }
                }
            }
        }

        /// <summary>
        /// After its ACK the chip is back at 9600 baud, and so is the host.
        /// </summary>
        public override bool Reset()
        {
            if (!Execute(CMD_RESET, new byte[0], 0, new byte[0], 0))
            {
                return false;
            }
            return SetBaud(BASE_BAUD / 9600);
        }

        /// <summary>
        /// After its ACK the chip runs at 921600 >> clkSpeedExp baud, and the host follows.
        /// </summary>
        public override bool Configure(byte clkSpeedExp, int databitInv)
        {
            byte[] payload = new byte[] { clkSpeedExp, (byte)databitInv };
            if (!Execute(CMD_CONFIGURE, payload, payload.Length, new byte[0], 0))
            {
                return false;
            }
            return SetBaud(1 << clkSpeedExp);
        }


        bool InitPort()
        {
            return SetBaud(BASE_BAUD / baud) && SetTimeout();
        }

        bool SetBaud(int divisor)
        {
            baud = BASE_BAUD / divisor;
            lock (lock_uartPara)
            {
                return DeviceUartSetBaud(uartPara, baud) != 0;
            }
        }

        bool SetTimeout()
        {
            lock (lock_uartPara)
            {
                return DeviceUartSetTimeout(uartPara, timeout) != 0;
            }
        }


        public override bool Handshake()
        {
            FlushReceive();
            return WriteData(new byte[] { SYN }, 0, 1) && CheckAck();
        }

        void Send(byte[] data, int length)
        {
            lock (lock_uartPara)
            {
                DeviceUartTx(uartPara, data, length);
            }
        }

        bool Receive(byte[] buffer, int length)
        {
            lock (lock_uartPara)
            {
                rcvLen = DeviceUartRx(uartPara, buffer, length);
            }
            if (rcvLen == 0 && length > 0)
            {
                numNoRxData++;
            }
            return rcvLen == length;
        }

        byte ReceiveByte()
        {
            // Zero when nothing arrives, which cannot be told apart from a received zero byte.
            byte[] buffer = new byte[1];
            Receive(buffer, 1);
            return buffer[0];
        }

        bool FlushReceive()
        {
            lock (lock_uartPara)
            {
                return DeviceUartRxFlush(uartPara) != 0;
            }
        }

        /// <summary>
        /// Sends the bytes as one frame: their length, low byte first, then the bytes.
        /// </summary>
        bool WriteFrame(byte[] buffer, int offset, int length)
        {
            byte[] header = new byte[] { (byte)length, (byte)(length >> 8) };
            return WriteData(header, 0, header.Length) && WriteData(buffer, offset, length);
        }

        /// <summary>
        /// Reads a frame from the chip: its ACK, then the bytes of its reply.
        /// </summary>
        bool ReadFrame(byte[] buffer, int offset, int length)
        {
            return CheckAck() && ReadData(buffer, offset, length);
        }

        bool WriteData(byte[] buffer, int offset, int length)
        {
            byte[] data = new byte[length];
            Array.Copy(buffer, offset, data, 0, length);
            Send(data, length);
            return CheckConnection();
        }
        bool ReadData(byte[] buffer, int offset, int length)
        {
            byte[] data = new byte[length];
            if (!Receive(data, length))
            {
                return false;
            }
            Array.Copy(data, 0, buffer, offset, length);
            return true;
        }

        /// <summary>
        /// Sends txLength bytes for the command and reads rxLength bytes back; false when the ACK
        /// or a reply byte is missing.
        /// </summary>
        public override bool Execute(int command, byte[] txBuffer, int txLength, byte[] rxBuffer, int rxLength)
        {
            lock (lock_writeRead)
            {
                FlushReceive();
                return WriteData(new byte[] { (byte)command }, 0, 1)
                    && WriteFrame(txBuffer, 0, txLength)
                    && ReadFrame(rxBuffer, 0, rxLength);
            }
        }

        /// <summary>
        /// False, and counted as a missing response, when the next byte is not an ACK.
        /// </summary>
        bool CheckAck()
        {
            if (ReceiveByte() != ACK)
            {
                numNoResponse++;
                return false;
            }
            return true;
        }
        public void ResetStatistics()
        {
            numNoResponse = 0;
            numNoRxData = 0;
        }




    }
}
