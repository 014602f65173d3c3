/*
 * Holds a button's layout settings as plain auto-properties, a reference to a MyuBase, and a
 * collection of MyuUniButton items created on demand. None of these raise change notifications.
 */
using System.Collections.ObjectModel;

using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuButton : ObservableObject
    {
        public int Id { get; set; }

        public double Offset { get; set; }

        public bool IsEqlInterval { get; set; }

        public bool IsEqlDivision { get; set; }

        public double Pitch { get; set; }

        public int AngleType { get; set; }

        MyuBase @base;
        /// <summary>
        /// Base may stay null, because nothing here creates it.
        /// </summary>
        public MyuBase Base
        {
            get { return @base; }
            set { @base = value; }
        }

        ObservableCollection<MyuUniButton> uniButtons;
        /// <summary>
        /// Created empty on first read, so callers can add items without a null check.
        /// </summary>
        public ObservableCollection<MyuUniButton> UniButtons
        {
            get
            {
                if (uniButtons == null)
                {
                    uniButtons = new ObservableCollection<MyuUniButton>();
                }
                return uniButtons;
            }
        }
    }
}
