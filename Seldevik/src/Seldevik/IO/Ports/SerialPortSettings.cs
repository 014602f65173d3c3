/*
 * Holds serial port settings as a change-notifying object and builds them from a text form. Each
 * property setter stores a new value and raises a change notice by name only when the value
 * differs from the current one. Parse starts from the defaults and overwrites only the keys it
 * finds. ToString writes a slash-and-colon summary of six of the settings.
 */
namespace Seldevik.IO.Ports
{
    using System;
    using System.Linq;
    using System.IO.Ports;
    using System.ComponentModel;
    using Seldevik.ComponentModel;

    public class SerialPortSettings : ObservableObject
    {
        /// <summary>
        /// The field initializers supply the real starting values; the DefaultValue attributes on
        /// the properties are metadata only and set nothing.
        /// </summary>
        private string _PortName;
        private int _BaudRate = 9600;
        private int _DataBits = 8;
        private Parity _Parity = Parity.None;
        private StopBits _StopBits = StopBits.One;
        private Handshake _Handshake = Handshake.None;
        private int _WriteBufferSize = 0;

        [DefaultValue(null)]
        public string PortName
        {
            get { return this._PortName; }
            set
            {
                // Equal assignments are filtered out, so listeners get no notice when nothing
                // changed.
                if (this._PortName != value)
                {
                    this._PortName = value;
                    RaisePropertyChanged("PortName");
                }
            }
        }

        public int BaudRate
        {
            get { return this._BaudRate; }
            set
            {
                if (this._BaudRate != value)
                {
                    this._BaudRate = value;
                    RaisePropertyChanged("BaudRate");
                }
            }
        }

        [DefaultValue(8)]
        public int DataBits
        {
            get { return this._DataBits; }
            set
            {
                if (this._DataBits != value)
                {
                    this._DataBits = value;
                    RaisePropertyChanged("DataBits");
                }
            }
        }

        [DefaultValue(Parity.None)]
        public Parity Parity
        {
            get { return this._Parity; }
            set
            {
                if (this._Parity != value)
                {
                    this._Parity = value;
                    RaisePropertyChanged("Parity");
                }
            }
        }

        [DefaultValue(StopBits.One)]
        public StopBits StopBits
        {
            get { return this._StopBits; }
            set
            {
                if (this._StopBits != value)
                {
                    this._StopBits = value;
                    RaisePropertyChanged("StopBits");
                }
            }
        }

        [DefaultValue(Handshake.None)]
        public Handshake Handshake
        {
            get { return this._Handshake; }
            set
            {
                if (this._Handshake != value)
                {
                    this._Handshake = value;
                    RaisePropertyChanged("Handshake");
                }
            }
        }

        [DefaultValue(0)]
        public int WriteBufferSize
        {
            get { return this._WriteBufferSize; }
            set
            {
                if (this._WriteBufferSize != value)
                {
                    this._WriteBufferSize = value;
                    RaisePropertyChanged("WriteBufferSize");
                }
            }
        }

        #region Object メソッド

        /// <summary>
        /// Example output:
        /// PortName:COM3/BaudRate:9600/DataBits:8/Parity:None/StopBits:One/Handshake:None.
        /// </summary>
        public override string ToString()
        {
            return String.Format(
                @"PortName:{0}/BaudRate:{1}/DataBits:{2}/Parity:{3}/StopBits:{4}/Handshake:{5}",
                this.PortName, this.BaudRate, this.DataBits, this.Parity, this.StopBits, this.Handshake
            );
        }
        #endregion

        public static SerialPortSettings Parse(string source)
        {
            var settings = new SerialPortSettings();
            if (!String.IsNullOrEmpty(source))
            {
                // Entries are separated by backslashes, and empty entries are dropped; for example
                // "PortName|COM3\BaudRate|115200" gives two entries.
                var metaList = source.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var meta in metaList)
                {
                    // An entry without a pipe has no value and is skipped, so item[1] below always
                    // exists.
                    if (!meta.Contains('|')) continue;
                    var item = meta.Split('|');
                    // Keys match case-sensitively, and unknown keys are ignored; for an entry like
                    // "a|b|c" only b is used as the value.
                    var key = item[0];
                    switch (key)
                    {
                        case @"PortName":
                            settings.PortName = item[1]; break;
                        case @"BaudRate":
                            // Convert.ToInt32 throws FormatException for non-numeric text and
                            // OverflowException for values beyond the int range, and either one
                            // aborts the whole parse.
                            settings.BaudRate = System.Convert.ToInt32(item[1]); break;
                        case @"DataBits":
                            // The value is parsed as a 16-bit integer and then widened to int, so
                            // text above 32767 throws OverflowException.
                            settings.DataBits = System.Convert.ToInt16(item[1]); break;
                        case @"StopBits":
                            // Enum.Parse matches member names case-sensitively and also accepts
                            // numeric text; an unknown name throws ArgumentException. For example,
                            // "One" gives StopBits.One.
                            settings.StopBits = (StopBits)Enum.Parse(typeof(StopBits), item[1]); break;
                        case @"Parity":
                            settings.Parity = (Parity)Enum.Parse(typeof(Parity), item[1]); break;
                        case @"Handshake":
                            settings.Handshake = (Handshake)Enum.Parse(typeof(Handshake), item[1]); break;
                    }
                }
            }
            return settings;
        }
    }
}
