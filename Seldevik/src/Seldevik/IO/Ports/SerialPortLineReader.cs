/*
 * Reads newline-delimited text from a serial port and hands each line to a callback until it is
 * stopped. Start opens the port, loops on ReadLineAsync and calls read once per line while IsOpen
 * holds. Stop clears IsOpen to end that loop. IsOpen is the only state the two share, and Start
 * refuses to run while it is set.
 */
namespace Seldevik.IO.Ports
{
    using System;
    using System.IO;
    using System.IO.Ports;
    using System.Threading.Tasks;
    public class SerialPortLineReader
    {
        public SerialPortLineReader(string portName,
            int baudRate = 9600,
            Parity parity = Parity.None,
            StopBits stopBits = StopBits.One,
            int dataBits = 8,
            Handshake handShake = Handshake.None)
        {
            // The constructor only stores the settings; no port is touched until Start builds one
            // from the properties.
            this.PortName = portName;
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.StopBits = stopBits;
            this.DataBits = dataBits;
            this.Handshake = handShake;
        }
        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public int DataBits { get; set; }
        public Handshake Handshake { get; set; }
        public bool IsOpen { get; private set; }
        /// <summary>
        /// Start returns at the first await; exceptions from opening or reading fault the returned
        /// task, so the caller that awaits it can catch them.
        /// </summary>
        public async Task Start(Action<string> read)
        {
            // IsOpen is set before the port opens, so a second Start that arrives while the first
            // is opening or reading throws here.
            if (this.IsOpen)
            {
                throw new InvalidOperationException();
            }
            using (var sp = new SerialPort(this.PortName, this.BaudRate, this.Parity, this.DataBits, this.StopBits))
            {
                sp.Handshake = Handshake.None;
                this.IsOpen = true;
                try
                {
                sp.Open();
                using (var sr = new StreamReader(sp.BaseStream))
                {
                    // Stop takes effect only at this check, after the pending line has arrived and
                    // been passed to read; while no data comes in, the loop stays waiting in
                    // ReadLineAsync.
                    while (this.IsOpen)
                    {
                        var t = sr.ReadLineAsync();
                        string s = await t;
                        read(s);
                    }
                }
                sp.Close();
                }
                finally
                {
                // IsOpen is reset here on every exit, normal or by exception.
                this.IsOpen = false;
                }
            }
        }
        /// <summary>
        /// Start メソッドの並列処理を終了させます。
        /// </summary>
        public void Stop()
        {
            this.IsOpen = false;
        }
    }
}
