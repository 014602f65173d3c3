using System;
using Seldevik.Windows.Mvvm;

namespace Seldevik.Babel.Dialog
{
    /// <summary>
    /// What the information dialog shows: the program's title, version and copyright from
    /// AssemblyInfoProvider, and the contact address.
    /// </summary>
    public class InformationViewModel : ViewModelBase
    {
        private readonly AssemblyInfoProvider info = new AssemblyInfoProvider();

        public string Title => info.Title;
        public string Version => info.Version;
        public string Copyright => info.Copyright;
        public string Email => info.Email;
        public Uri EmailLink => new Uri("mailto:" + info.Email);
    }
}
