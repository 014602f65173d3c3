/*
 * Extends MyuPoint with a color code, a style code and a width, all stored as given with no range
 * check and no change notification.
 */
namespace Seldevik.AlphaMyu
{
    public class MyuStartPoint : MyuPoint
    {
        #region Field

        private int _Color;
        private int _Style;
        private double _Width;

        #endregion // Field
        
        #region Property

        public int Color
        {
            get
            {
                return _Color;
            }
            set
            {
                _Color = value;
            }
        }

        public int Style
        {
            get
            {
                return _Style;
            }
            set
            {
                _Style = value;
            }
        }

        /// <summary>
        /// Width is a double while Color and Style are integer codes; all three read 0 until
        /// assigned.
        /// </summary>
        public double Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
            }
        }

        #endregion // Property
    }
}
