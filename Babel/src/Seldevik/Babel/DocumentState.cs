using Seldevik.ComponentModel;

namespace Seldevik.Babel
{
    /// <summary>
    /// Whether a design is open. MainViewModel loads it after opening a file and resets it on
    /// sign-out; the commands that need a design test IsLoaded.
    /// </summary>
    public class DocumentState : ObservableObject
    {
        private bool isLoaded;

        public bool IsLoaded
        {
            get { return isLoaded; }
            private set { SetValue(ref isLoaded, value, "IsLoaded"); }
        }

        public void Load()
        {
            IsLoaded = true;
        }

        public void Reset()
        {
            IsLoaded = false;
        }
    }
}
