/*
 * Pairs an Id and two wave measures, WaveLength and WaveHeight, with a list of lines created on
 * first read. Setters assign only when the value differs and raise no notification.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuGather : ObservableObject
    {
        private int id;
        private double waveLength;
        private double waveHeight;
        private ObservableCollection<MyuLine> lines;

        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                }
            }
        }

        /// <summary>
        /// No checks on sign or zero, so a WaveLength of 0 or below is stored as is. Values are
        /// compared with exact double equality.
        /// </summary>
        public double WaveLength
        {
            get { return waveLength; }
            set
            {
                if (waveLength != value)
                {
                    waveLength = value;
                }
            }
        }

        public double WaveHeight
        {
            get { return waveHeight; }
            set
            {
                if (waveHeight != value)
                {
                    waveHeight = value;
                }
            }
        }

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                // Created on first access, so Lines never returns null, even on a freshly
                // constructed object.
                if (lines == null)
                {
                    lines = new ObservableCollection<MyuLine>();
                }
                return lines;
            }
        }

        public MyuGather()
        {
        }
    }
}
