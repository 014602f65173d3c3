using System;
using System.Reflection;

namespace Seldevik.Babel.Dialog
{
    class AssemblyInfoProvider
    {
        string title;
        string copyright;
        string version;
        string description;

        public AssemblyInfoProvider()
        {
            // version 정보 
            var Version = Assembly.GetEntryAssembly();

            // Passing false skips inherited attributes; only attributes declared on the entry
            // assembly itself are scanned.
            object[] attributes = Version.GetCustomAttributes(false);
            // The local variable shadows the property, so "this." is needed to assign the
            // property; the result reads "Version " followed by the assembly's four-part version
            // number.
            this.Version = string.Format("Version {0}", Version.GetName().Version);

            foreach (Object attribute in attributes)
            {
                if (attribute is AssemblyTitleAttribute)
                    Title = ((AssemblyTitleAttribute)attribute).Title;
                else if (attribute is AssemblyCopyrightAttribute)
                    this.Copyright = ((AssemblyCopyrightAttribute)attribute).Copyright;
            }

        }

        public string Email { get => "info@vendor.example"; }

        public string Title { get => title; private set => title = value; }
        public string Version { get => version; private set => version = value; }
        public string Copyright { get => copyright; private set => copyright = value; }
        public string Description { get => description; private set => description = value; }

    }
}
