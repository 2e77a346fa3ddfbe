using System;
using System.IO.Ports;

namespace TuningLibrary.BL.Factories.ConnectionFactory
{
    /// <summary>
    /// The connection to the device over its serial (COM) port. The caller makes it with the
    /// port's name (the settings hold DefaultComPortName) and hands it to
    /// SharedDeviceMethods.ReadProductInfoData.
    /// </summary>
    public class ConnectionFactory
    {
        #region Port Settings

        /// <summary>
        /// The one byte that asks the device for its product table.
        /// </summary>
        public const byte ProductTableRequest = 0xF8;

        /// <summary>
        /// The product table's length, the closing 0xFF included.
        /// </summary>
        public const int ProductTableLength = 49;

        public const int BaudRate = 9600;
        public const Parity PortParity = Parity.None;
        public const int DataBits = 8;
        public const StopBits PortStopBits = StopBits.One;

        /// <summary>
        /// How long, in milliseconds, a read waits for the device's next bytes.
        /// </summary>
        public const int ReadTimeout = 1000;

        #endregion

        private readonly SerialPort port;

        /// <summary>
        /// Opens the named port; throws when it cannot be opened.
        /// </summary>
        public ConnectionFactory(string portName)
        {
            this.port = new SerialPort(portName, BaudRate, PortParity, DataBits, PortStopBits);
            this.port.ReadTimeout = ReadTimeout;
            this.port.WriteTimeout = ReadTimeout;
            this.port.Open();
        }

        /// <summary>
        /// Sends the device the product table request and returns the bytes it answers, up to
        /// ProductTableLength. An answer that stops short is returned as far as it came.
        /// </summary>
        public byte[] ReadProductTable()
        {
            this.port.DiscardInBuffer();
            this.port.Write(new byte[] { ProductTableRequest }, 0, 1);

            byte[] table = new byte[ProductTableLength];
            int count = 0;

            try
            {
                while (count < ProductTableLength)
                {
                    count += this.port.Read(table, count, ProductTableLength - count);
                }
            }
            catch (TimeoutException)
            {
                // The device sent no more: what came is handed back.
            }

            Array.Resize(ref table, count);

            return table;
        }
    }
}
