namespace MIVEZA.License.Core.Properties {
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("MIVEZA.License.Core.Resources.Strings", typeof(Resources).Assembly);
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
        
        public static string ActivateSwlFromTicket_MixedLicensesPresent {
            get {
                return ResourceManager.GetString("ActivateSwlFromTicket_MixedLicensesPresent", resourceCulture);
            }
        }
        
        public static string ActivateSwlFromTicket_MultipleTicketsGiven {
            get {
                return ResourceManager.GetString("ActivateSwlFromTicket_MultipleTicketsGiven", resourceCulture);
            }
        }
        
        public static string ActivateSwlFromTicket_NoValidContainerFound {
            get {
                return ResourceManager.GetString("ActivateSwlFromTicket_NoValidContainerFound", resourceCulture);
            }
        }
        
        public static string Error_CantFindLicenseOnServer {
            get {
                return ResourceManager.GetString("Error_CantFindLicenseOnServer", resourceCulture);
            }
        }
        
        public static string Error_CantFindLicenseOnServer_ToActivate {
            get {
                return ResourceManager.GetString("Error_CantFindLicenseOnServer_ToActivate", resourceCulture);
            }
        }
        
        public static string Error_CantFindLicenseOnServer_ToReturn {
            get {
                return ResourceManager.GetString("Error_CantFindLicenseOnServer_ToReturn", resourceCulture);
            }
        }
        
        public static string Error_IncompleteLicense {
            get {
                return ResourceManager.GetString("Error_IncompleteLicense", resourceCulture);
            }
        }
        
        public static string Error_LicenseInvalid_OnContainer {
            get {
                return ResourceManager.GetString("Error_LicenseInvalid_OnContainer", resourceCulture);
            }
        }
        
        public static string Error_Missing_FirmCode {
            get {
                return ResourceManager.GetString("Error_Missing_FirmCode", resourceCulture);
            }
        }
        
        public static string Error_Missing_Url {
            get {
                return ResourceManager.GetString("Error_Missing_Url", resourceCulture);
            }
        }
        
        public static string Error_Multiple_OrderNumber {
            get {
                return ResourceManager.GetString("Error_Multiple_OrderNumber", resourceCulture);
            }
        }
        
        public static string Error_NoFileInformation {
            get {
                return ResourceManager.GetString("Error_NoFileInformation", resourceCulture);
            }
        }
        
        public static string Error_ServerConnection_TimeOut {
            get {
                return ResourceManager.GetString("Error_ServerConnection_TimeOut", resourceCulture);
            }
        }
        
        public static string LanBasedContainer_DataChangeNotPossible {
            get {
                return ResourceManager.GetString("LanBasedContainer_DataChangeNotPossible", resourceCulture);
            }
        }
        
        public static string LegacyLicenseKeyError {
            get {
                return ResourceManager.GetString("LegacyLicenseKeyError", resourceCulture);
            }
        }
        
        public static string LicenseCategoryText {
            get {
                return ResourceManager.GetString("LicenseCategoryText", resourceCulture);
            }
        }
        
        public static string LicenseUsagePeriodTimeEnded {
            get {
                return ResourceManager.GetString("LicenseUsagePeriodTimeEnded", resourceCulture);
            }
        }
        
        public static string NoActivatableLicensePresent {
            get {
                return ResourceManager.GetString("NoActivatableLicensePresent", resourceCulture);
            }
        }
        
        public static string SoftwareLicenseCategoryText {
            get {
                return ResourceManager.GetString("SoftwareLicenseCategoryText", resourceCulture);
            }
        }
        
        public static byte[] B_R_Lif {
            get {
                return (byte[])ResourceManager.GetObject("B_R_Lif", resourceCulture);
            }
        }
        
        public static byte[] VALVINOR_Lif {
            get {
                return (byte[])ResourceManager.GetObject("VALVINOR_Lif", resourceCulture);
            }
        }
    }
}
