/*
 * Observable model of a named size with a selection flag, suited to binding in views where sizes
 * can be switched on and off.
 */
using Seldevik.ComponentModel;

namespace Seldevik.PGM.Models
{
    /// <summary>
    /// PGMのサイズのモデルを提供します。
    /// </summary>
    public class PatternSize : ObservableObject
    {
        /// <summary>
        /// A size created with only a name starts selected.
        /// </summary>
        public PatternSize(string name)
            : this(name, true)
        { }

        public PatternSize(string name, bool isSelected)
        {
            this.Name = name;
            this.IsSelected = isSelected;
        }

        private string name;
        private bool isSelected;

        /// <summary>
        /// 名前を取得または設定します。
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                // Notifications fire only on an actual change, so assigning the same name again
                // raises nothing.
                if (this.name != value)
                {
                    this.name = value;
                    this.RaisePropertyChanged(nameof(this.Name));
                }
            }
        }

        /// <summary>
        /// 選択されているかどうかを取得または設定します。
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                // As with Name, setting the current value again does not notify listeners.
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.RaisePropertyChanged(nameof(this.IsSelected));
                }
            }
        }

        /// <summary>
        /// Returns Name so that controls which show an item by its string display the size name;
        /// the result is null when Name is null.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
