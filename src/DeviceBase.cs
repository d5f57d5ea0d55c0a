namespace Downloader
{
    /// <summary>
    /// A device the downloader talks to; UartDevice reaches it over a serial port.
    /// </summary>
    public abstract class DeviceBase
    {
        public abstract bool Open(string portName);
        public abstract int GetDeviceCount();
        public abstract string GetDeviceName();
        public abstract bool CheckConnection();
        public abstract void Close();
        public abstract bool Reset();
        public abstract bool Configure(byte clkSpeedExp, int databitInv);
        public abstract bool Handshake();
        public abstract bool Execute(int command, byte[] txBuffer, int txLength, byte[] rxBuffer, int rxLength);
    }
}
