namespace MIVEZA.License.Core.Resources {
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Strings {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("MIVEZA.License.Core.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Error_Server_Missing {
            get {
                return ResourceManager.GetString("Error_Server_Missing", resourceCulture);
            }
        }
        
        public static string Error_WrongLicenseFileExtensionGiven {
            get {
                return ResourceManager.GetString("Error_WrongLicenseFileExtensionGiven", resourceCulture);
            }
        }
        
        public static string Errors_CodeMeterRuntimeNotRunning {
            get {
                return ResourceManager.GetString("Errors_CodeMeterRuntimeNotRunning", resourceCulture);
            }
        }
        
        public static string Errors_DongleNotFound {
            get {
                return ResourceManager.GetString("Errors_DongleNotFound", resourceCulture);
            }
        }
        
        public static string FileBasedContainer_BlinkNotPossible {
            get {
                return ResourceManager.GetString("FileBasedContainer_BlinkNotPossible", resourceCulture);
            }
        }
        
        public static string FileBasedContainer_FileNotExists {
            get {
                return ResourceManager.GetString("FileBasedContainer_FileNotExists", resourceCulture);
            }
        }
        
        public static string FileBasedContainer_NoContextFilePossible {
            get {
                return ResourceManager.GetString("FileBasedContainer_NoContextFilePossible", resourceCulture);
            }
        }
        
        public static string FileBasedContainer_NoUpdatePossible {
            get {
                return ResourceManager.GetString("FileBasedContainer_NoUpdatePossible", resourceCulture);
            }
        }
        
        public static string FileBasedContainer_SetLicenseNotPossible {
            get {
                return ResourceManager.GetString("FileBasedContainer_SetLicenseNotPossible", resourceCulture);
            }
        }
        
        public static string FileBasedContainer_WrongFileExtension {
            get {
                return ResourceManager.GetString("FileBasedContainer_WrongFileExtension", resourceCulture);
            }
        }
        
        public static string FileExtension_ContextFile {
            get {
                return ResourceManager.GetString("FileExtension_ContextFile", resourceCulture);
            }
        }
        
        public static string FileExtension_ModifiedFile {
            get {
                return ResourceManager.GetString("FileExtension_ModifiedFile", resourceCulture);
            }
        }
        
        public static string FileExtension_UpdateFile {
            get {
                return ResourceManager.GetString("FileExtension_UpdateFile", resourceCulture);
            }
        }
        
        public static string FileFilter_AllFiles {
            get {
                return ResourceManager.GetString("FileFilter_AllFiles", resourceCulture);
            }
        }
        
        public static string FileFilter_ContextFile {
            get {
                return ResourceManager.GetString("FileFilter_ContextFile", resourceCulture);
            }
        }
        
        public static string FileFilter_ModifiedFile {
            get {
                return ResourceManager.GetString("FileFilter_ModifiedFile", resourceCulture);
            }
        }
        
        public static string FileFilter_UpdateFile {
            get {
                return ResourceManager.GetString("FileFilter_UpdateFile", resourceCulture);
            }
        }
        
        public static string OnlineBasedContainer_BlinkNotPossible {
            get {
                return ResourceManager.GetString("OnlineBasedContainer_BlinkNotPossible", resourceCulture);
            }
        }
        
        public static string OnlineBasedContainer_NoConnectionAvailable {
            get {
                return ResourceManager.GetString("OnlineBasedContainer_NoConnectionAvailable", resourceCulture);
            }
        }
        
        public static string Warning_NoPviConnectionInitialized {
            get {
                return ResourceManager.GetString("Warning_NoPviConnectionInitialized", resourceCulture);
            }
        }
    }
}
