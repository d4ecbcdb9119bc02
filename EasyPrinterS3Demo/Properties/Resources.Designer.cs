namespace EasyPrinterS3Demo.Properties {
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("EasyPrinterS3Demo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Bitmap Face {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Face"))); }
        }
        
        internal static global::System.Drawing.Bitmap Folder {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Folder"))); }
        }
        
        internal static global::System.Drawing.Bitmap VELSATO_Kreis_90x90 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("VELSATO_Kreis_90x90"))); }
        }
        
        internal static global::System.Drawing.Bitmap VELSATO_Left_SharpSetup {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("VELSATO_Left_SharpSetup"))); }
        }
    }
}
