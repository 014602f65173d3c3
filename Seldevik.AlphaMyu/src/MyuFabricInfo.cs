/*
 * Holds five integers: ID, GroupID, NameID, Count and Dir. It keeps its own ID instead of deriving
 * from MyuElement. None of its setters raise change notifications, so an object bound in a view
 * will not refresh after these values change.
 */
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuFabricInfo : ObservableObject
    {
        private int id;
        private int groupId;
        private int nameId;
        private int count;
        private int dir;

        public int ID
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

        public int GroupID
        {
            get { return groupId; }
            set
            {
                if (groupId != value)
                {
                    groupId = value;
                }
            }
        }

        /// <summary>
        /// NameID is an integer; no name text is stored in this object.
        /// </summary>
        public int NameID
        {
            get { return nameId; }
            set
            {
                if (nameId != value)
                {
                    nameId = value;
                }
            }
        }

        /// <summary>
        /// Count and Dir are stored as given; no range or sign is enforced.
        /// </summary>
        public int Count
        {
            get { return count; }
            set
            {
                if (count != value)
                {
                    count = value;
                }
            }
        }

        public int Dir
        {
            get { return dir; }
            set
            {
                if (dir != value)
                {
                    dir = value;
                }
            }
        }

        public MyuFabricInfo()
        {
        }
    }
}
