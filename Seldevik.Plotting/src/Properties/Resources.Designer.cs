namespace Seldevik.Plotting.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Seldevik.Plotting.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string FileDialogFilter {
            get {
                return ResourceManager.GetString("FileDialogFilter", resourceCulture);
            }
        }
        
        internal static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        internal static string NoPlotterFilesFound {
            get {
                return ResourceManager.GetString("NoPlotterFilesFound", resourceCulture);
            }
        }
        
        internal static string PlottingDesign_Message {
            get {
                return ResourceManager.GetString("PlottingDesign_Message", resourceCulture);
            }
        }
        
        internal static string SerialErrorFrame {
            get {
                return ResourceManager.GetString("SerialErrorFrame", resourceCulture);
            }
        }
        
        internal static string SerialErrorOverrun {
            get {
                return ResourceManager.GetString("SerialErrorOverrun", resourceCulture);
            }
        }
        
        internal static string SerialErrorRxOver {
            get {
                return ResourceManager.GetString("SerialErrorRxOver", resourceCulture);
            }
        }
        
        internal static string SerialErrorRxParity {
            get {
                return ResourceManager.GetString("SerialErrorRxParity", resourceCulture);
            }
        }
        
        internal static string SerialErrorTxFull {
            get {
                return ResourceManager.GetString("SerialErrorTxFull", resourceCulture);
            }
        }
    }
}
