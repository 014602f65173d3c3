using Seldevik.ComponentModel;

namespace Seldevik.Babel
{
    /// <summary>
    /// One size of the open design in the size list. The scene draws the pieces of the selected
    /// sizes, the master size in full; the master size starts selected.
    /// </summary>
    public class SizeViewListItem : ObservableObject
    {
        private bool isSelected;

        public SizeViewListItem(string name, bool isMaster)
        {
            Name = name;
            IsMasterSize = isMaster;
            isSelected = isMaster;
        }

        public string Name { get; }

        public bool IsMasterSize { get; }

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetValue(ref isSelected, value, "IsSelected"); }
        }
    }
}
