namespace FFXISwitchMon.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("FFXISwitchMon.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Icon AppIcon {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("AppIcon", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap arrowdown {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("arrowdown", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap arrowup {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("arrowup", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap DeleteHS {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("DeleteHS", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap lockitem {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("lockitem", resourceCulture)));
            }
        }
    }
}
