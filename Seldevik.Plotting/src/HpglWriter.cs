/*
 * Sends lines of plotter commands to a device over a serial port. Plot starts a background thread
 * that opens the port named by Port, writes each string in Gls as one line, and then closes the
 * port. PlotEscSeq instead opens the port on the calling thread to send a single two-byte escape
 * sequence. Both set up the port the same way and show any caught exception in a message box
 * instead of returning it.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;

namespace Seldevik.Plotting
{
    public class HpglWriter
    {
        private string port;
        private string gl;
        /// <summary>
        /// Command lines that DoPlot sends, one WriteLine each, in list order; the list starts
        /// empty.
        /// </summary>
        private List<string> gls = new List<string>();
        /// <summary>
        /// Thread started by the most recent Plot call; each call replaces it.
        /// </summary>
        Thread t;
        public string Port
        {
            get
            {
                return this.port;
            }
            set
            {
                this.port = value;
            }
        }
        public string Gl
        {
            get
            {
                return this.gl;
            }
            set
            {
                if (this.gl != value)
                {
                    this.gl = value;
                }
            }
        }

        public List<string> Gls
        {
            get
            {
                return this.gls;
            }
            set
            {
                this.gls = value;
            }
        }

        /// <summary>
        /// Returns as soon as the worker starts, so Port and Gls are read later on that thread. If
        /// the list changes while foreach walks it, foreach throws, and the catch in DoPlot shows
        /// that as a message.
        /// </summary>
        public void Plot()
        {
            this.t = new Thread(new ThreadStart(this.DoPlot));
            this.t.Start();
        }

        /// <summary>
        /// Only DoPlot subscribes this handler, and SerialPort raises the event on its own thread,
        /// not the plotting thread.
        /// </summary>
        private void SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            string message = "";
            switch (e.EventType)
            {
                case SerialError.Frame:
                    message = "The hardware detected a framing error.";
                    break;
                case SerialError.Overrun:
                    message = "A character-buffer overrun has occurred. The next character is lost.";
                    break;
                case SerialError.RXOver:
                    message = "A character-buffer overflow has occurred. No more character can be read.";
                    break;
                case SerialError.RXParity:
                    message = "The hardware detected a parity error.";
                    break;
                case SerialError.TXFull:
                    message = "The output buffer is full.";
                    break;
            }
            System.Windows.MessageBox.Show(message);
        }

        private void DoPlot()
        {
            using (SerialPort serialPort = new SerialPort())
            {
                // 57600 baud, 8 data bits, no parity and one stop bit, with RTS/CTS hardware flow
                // control; PlotEscSeq uses the same settings.
                serialPort.PortName = this.Port.ToString();
                serialPort.BaudRate = 57600;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.Parity = Parity.None;
                serialPort.Handshake = Handshake.RequestToSend;
                serialPort.ErrorReceived += this.SerialPort_ErrorReceived;
                try
                {
                    serialPort.Open();
                    foreach (string current in this.Gls)
                    {
                        // If the port closes partway through, the remaining lines are skipped
                        // without an error.
                        if (serialPort.IsOpen)
                        {
                            // WriteLine appends the port's NewLine, a line feed by default, after
                            // each command.
                            serialPort.WriteLine(current);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
                // Runs whether or not the open or a write failed, and the using block disposes the
                // port as well.
                serialPort.Close();
                Thread.CurrentThread.Abort();
            }
        }

        public void PlotEscSeq(char c)
        {
            using (SerialPort serialPort = new SerialPort())
            {
                serialPort.PortName = this.Port.ToString();
                serialPort.BaudRate = 57600;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.Parity = Parity.None;
                serialPort.Handshake = Handshake.RequestToSend;
                // The buffer holds ESC (byte 27) followed by the character, so 'B' gives the bytes
                // 27 and 66.
                byte[] buffer = new byte[2];
                buffer[0] = 27;
                // Convert.ToByte throws for a character above 255. This happens before the try, so
                // that exception reaches the caller instead of a message box.
                buffer[1] = Convert.ToByte(c);
                try
                {
                    serialPort.Open();
                    serialPort.Write(buffer, 0, 2);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
                serialPort.Close();
            }
        }
    }
}
