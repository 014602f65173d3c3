/*
 * Describes one text label: its anchor position, two extra coordinate pairs, the string, locale,
 * alignment codes, size, color, font, spacing, angles and two flags. Nearly all properties are
 * plain stores; the Color setter only skips an unchanged store. Left and Top are derived on each
 * read from X, Y, Height, Pitch and IsVertical, so they follow those inputs and cannot be set
 * directly. The System.ComponentModel import supplies the Category and DefaultValue attributes,
 * which are designer metadata and do not affect the stored values.
 */
using System.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuText : MyuElement
    {
        #region Field

        private double _X;                        //Text left
        private double _Y;                      //Text top
        /// <summary>
        /// X1, Y1, X2 and Y2 are two extra coordinate pairs that Left and Top do not read.
        /// </summary>
        private double _X1;
        private double _Y1;
        private double _X2;
        private double _Y2;
        private string _Text;
        private int _Locale;                //0-Kor, 1-Eng
        private int _HOrigin;               // Left-0, Middle-1, Right-2
        private int _VOrigin;               // Top-0, Middle-1, Bottom-2
        private double _Height;
        private int _Color;
        private string _Font;
        /// <summary>
        /// If Pitch was never assigned it reads 0, and the Pitch term in Left or Top drops out.
        /// </summary>
        private double _Pitch;
        private double _PitchRow;
        private double _SlantAngle;
        private double _BaseAngle;
        private bool _IsVertical;
        private bool _IsInfo;

        #endregion // Field

        #region Property

        public double X
        {
            get
            {
                return _X;
            }
            set
            {
                _X = value;
            }
        }

        public double Y
        {
            get
            {
                return _Y;
            }
            set
            {
                _Y = value;
            }
        }

        public double X1
        {
            get
            {
                return _X1;
            }
            set
            {
                _X1 = value;
            }
        }

        public double Y1
        {
            get
            {
                return _Y1;
            }
            set
            {
                _Y1 = value;
            }
        }

        public double X2
        {
            get
            {
                return _X2;
            }
            set
            {
                _X2 = value;
            }
        }

        public double Y2
        {
            get
            {
                return _Y2;
            }
            set
            {
                _Y2 = value;
            }
        }


        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                _Text = value;
            }
        }

        public int Locale
        {
            get
            {
                return _Locale;
            }
            set
            {
                _Locale = value;
            }
        }

        public int HOrigin
        {
            get
            {
                return _HOrigin;
            }
            set
            {
                _HOrigin = value;
            }
        }

        public int VOrigin
        {
            get
            {
                return _VOrigin;
            }
            set
            {
                _VOrigin = value;
            }
        }

        public double Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
            }
        }

        /// <summary>
        /// Color compares before storing, but like the other setters raises no notification.
        /// </summary>
        public int Color
        {
            get
            {
                return _Color;
            }
            set
            {
                if (_Color != value)
                {
                    _Color = value;
                }
            }
        }

        [
            Category("Text"),
            ]
        public string Font
        {
            get
            {
                return _Font;
            }
            set
            {
                _Font = value;
            }
        }

        /// <summary>
        /// DefaultValue(1.0) is metadata only: the backing field still starts at 0.0 until
        /// something assigns Pitch.
        /// </summary>
        [
            DefaultValue(1.0),
            ]
        public double Pitch
        {
            get
            {
                return _Pitch;
            }
            set
            {
                _Pitch = value;
            }
        }

        /// <summary>
        /// Also metadata only; _PitchRow starts at 0.0, and nothing in this class reads PitchRow.
        /// </summary>
        [
            DefaultValue(1.2),
            ]
        public double PitchRow
        {
            get
            {
                return _PitchRow;
            }
            set
            {
                _PitchRow = value;
            }
        }

        [
            Category("Text"),
            ]
        public double SlantAngle
        {
            get
            {
                return _SlantAngle;
            }
            set
            {
                _SlantAngle = value;
            }
        }

        [
            Category("Text"),
            ]
        public double BaseAngle
        {
            get
            {
                return _BaseAngle;
            }
            set
            {
                _BaseAngle = value;
            }
        }
        

        [
            Category("Text"),
            ]
        public bool IsVertical
        {
            get
            {
                return _IsVertical;
            }
            set
            {
                _IsVertical = value;
            }
        }

        [
            Category("Text"),
            ]
        public bool IsInfo
        {
            get
            {
                return _IsInfo;
            }
            set
            {
                _IsInfo = value;
            }
        }

        /// <summary>
        /// Horizontal text: Left = X - Height * Pitch / 2, e.g. X 100, Height 10, Pitch 1 gives 95.
        /// Vertical text uses X + Height / 2 instead, giving 105 for the same inputs; Pitch is
        /// ignored then. The 2.0f literal is widened to double, so the division is exact.
        /// </summary>
        public double Left
        {
            get
            {
                return IsVertical ? X + Height / 2.0f : X - Height * Pitch / 2.0f;
            }
        }

        /// <summary>
        /// Horizontal text: Top = Y + Height / 2, e.g. Y 50, Height 10 gives 55. Vertical text: Top
        /// = Y - Height * Pitch / 2, giving 45 with Pitch 1. Horizontal and vertical swap which
        /// axis takes the Pitch factor.
        /// </summary>
        public double Top
        {
            get
            {
                return IsVertical ? Y - Height * Pitch / 2.0f : Y + Height / 2.0f;
            }
        }

        #endregion // Property

        
    }
}
