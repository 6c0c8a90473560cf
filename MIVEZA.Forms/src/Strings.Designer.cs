namespace MIVEZA.Forms {
    
    /// <summary>
    ///   The texts of the messages and dialogs, from Strings.resx.
    /// </summary>
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MIVEZA.Forms.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string Application {
            get {
                return ResourceManager.GetString("Application");
            }
        }
        
        internal static string ApplicationTM {
            get {
                return ResourceManager.GetString("ApplicationTM");
            }
        }
        
        internal static string BadFormat {
            get {
                return ResourceManager.GetString("BadFormat");
            }
        }
        
        internal static string ConfigFileExistsError {
            get {
                return ResourceManager.GetString("ConfigFileExistsError");
            }
        }
        
        internal static string ConfigurationDataObjectExistsError {
            get {
                return ResourceManager.GetString("ConfigurationDataObjectExistsError");
            }
        }
        
        internal static string ConnectApplicationEvents {
            get {
                return ResourceManager.GetString("ConnectApplicationEvents");
            }
        }
        
        internal static string CreateInstanceError {
            get {
                return ResourceManager.GetString("CreateInstanceError");
            }
        }
        
        internal static string DamagedXmlFile {
            get {
                return ResourceManager.GetString("DamagedXmlFile");
            }
        }
        
        internal static string DebugActionLineCoverage {
            get {
                return ResourceManager.GetString("DebugActionLineCoverage");
            }
        }
        
        internal static string DebugActionPowerflow {
            get {
                return ResourceManager.GetString("DebugActionPowerflow");
            }
        }
        
        internal static string DebugActionSetBreakpoint {
            get {
                return ResourceManager.GetString("DebugActionSetBreakpoint");
            }
        }
        
        internal static string DirectoryDeleteError {
            get {
                return ResourceManager.GetString("DirectoryDeleteError");
            }
        }
        
        internal static string EmptyNameError {
            get {
                return ResourceManager.GetString("EmptyNameError");
            }
        }
        
        internal static string FileDeleteError {
            get {
                return ResourceManager.GetString("FileDeleteError");
            }
        }
        
        internal static string FileExistsError {
            get {
                return ResourceManager.GetString("FileExistsError");
            }
        }
        
        internal static string FileRenameError {
            get {
                return ResourceManager.GetString("FileRenameError");
            }
        }
        
        internal static string FileReplaceDlg_MergeQuestion {
            get {
                return ResourceManager.GetString("FileReplaceDlg_MergeQuestion");
            }
        }
        
        internal static string FileReplaceDlg_MergeSubTitle {
            get {
                return ResourceManager.GetString("FileReplaceDlg_MergeSubTitle");
            }
        }
        
        internal static string FileReplaceDlg_MergeTitle {
            get {
                return ResourceManager.GetString("FileReplaceDlg_MergeTitle");
            }
        }
        
        internal static string FileReplaceDlg_ReplaceQuestion {
            get {
                return ResourceManager.GetString("FileReplaceDlg_ReplaceQuestion");
            }
        }
        
        internal static string FileReplaceDlg_ReplaceSubTitle {
            get {
                return ResourceManager.GetString("FileReplaceDlg_ReplaceSubTitle");
            }
        }
        
        internal static string FileReplaceDlg_ReplaceTitle {
            get {
                return ResourceManager.GetString("FileReplaceDlg_ReplaceTitle");
            }
        }
        
        internal static string FileSaveError {
            get {
                return ResourceManager.GetString("FileSaveError");
            }
        }
        
        internal static string InstallError {
            get {
                return ResourceManager.GetString("InstallError");
            }
        }
        
        internal static string InvalidAsFileName {
            get {
                return ResourceManager.GetString("InvalidAsFileName");
            }
        }
        
        internal static string InvalidConfigFileName {
            get {
                return ResourceManager.GetString("InvalidConfigFileName");
            }
        }
        
        internal static string InvalidFileName {
            get {
                return ResourceManager.GetString("InvalidFileName");
            }
        }
        
        internal static string InvalidName {
            get {
                return ResourceManager.GetString("InvalidName");
            }
        }
        
        internal static string InvalidObjectName {
            get {
                return ResourceManager.GetString("InvalidObjectName");
            }
        }
        
        internal static string InvalidObjectNameLength {
            get {
                return ResourceManager.GetString("InvalidObjectNameLength");
            }
        }
        
        internal static string InvalidVersionFormat {
            get {
                return ResourceManager.GetString("InvalidVersionFormat");
            }
        }
        
        internal static string LibraryExistsError {
            get {
                return ResourceManager.GetString("LibraryExistsError");
            }
        }
        
        internal static string NamedValueOutOfRange {
            get {
                return ResourceManager.GetString("NamedValueOutOfRange");
            }
        }
        
        internal static string ObjectExistsError {
            get {
                return ResourceManager.GetString("ObjectExistsError");
            }
        }
        
        internal static string ObjectTime {
            get {
                return ResourceManager.GetString("ObjectTime");
            }
        }
        
        internal static string PermissionDeniedError {
            get {
                return ResourceManager.GetString("PermissionDeniedError");
            }
        }
        
        internal static string ReplaceHeader {
            get {
                return ResourceManager.GetString("ReplaceHeader");
            }
        }
        
        internal static string ReservedNameError {
            get {
                return ResourceManager.GetString("ReservedNameError");
            }
        }
        
        internal static string ShowFilePathTooLong {
            get {
                return ResourceManager.GetString("ShowFilePathTooLong");
            }
        }
        
        internal static string SizeIdentBytes {
            get {
                return ResourceManager.GetString("SizeIdentBytes");
            }
        }
        
        internal static string SizeIdentKB {
            get {
                return ResourceManager.GetString("SizeIdentKB");
            }
        }
        
        internal static string SourceFileExistsError {
            get {
                return ResourceManager.GetString("SourceFileExistsError");
            }
        }
        
        internal static string SystemReservedNameError {
            get {
                return ResourceManager.GetString("SystemReservedNameError");
            }
        }
        
        internal static string ValueOutOfRange {
            get {
                return ResourceManager.GetString("ValueOutOfRange");
            }
        }
        
        internal static string WarmRestartResultingInfo {
            get {
                return ResourceManager.GetString("WarmRestartResultingInfo");
            }
        }
    }
}
