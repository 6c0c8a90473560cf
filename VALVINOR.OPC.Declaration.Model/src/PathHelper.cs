using System;
using System.IO;
using System.Text;
using VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags;

namespace VALVINOR.OPC.Declaration.Model
{
    /// <summary>
    /// Converts between absolute disk paths and paths relative to the project's "Logical" folder,
    /// and holds the divider and extension strings used for them.
    /// </summary>
    public class PathHelper
    {
        public const string LOGICAL_PACKAGE_NAME = "Logical";
        public const string PHYSICAL_PACKAGE_NAME = "Physical";
        public const string LOGICAL_PATH_DIVIDER = "/";
        public const string LOGICALVIEW_PATH_DIVIDER = "\\";
        public const string PHYSICAL_PATH_DIVIDER = "/";
        public const string PVI_PATH_DIVIDER = "/";
        public const string SCOPE_DIVIDER = ".";

        public const string SERVER_NAMESPACE_DIVIDER = ".";
        public const string UNIX_PATH_DIVIDER = "/";
        public const string VAR_PATH_EXT = ".var";
        public const string PRG_PATH_EXT = ".prg";
        public const string PKG_PATH_EXT = ".pkg";
        public const string OPCT_PATH_EXT = ".opct";
        public const string OPCM_PATH_EXT = ".opcm";
        public const string OPCA_PATH_EXT = ".opca";
        public const string OPCP_PATH_EXT = ".opcp";
        public const string OPCS_PATH_EXT = ".opcs";

        /// <summary>
        /// Microsoft Windows use the backslash character as a directory separator.
        /// </summary>
        public static readonly string WINDOWS_PATH_DIVIDER;

        /// <summary>
        /// Built from Path.DirectorySeparatorChar, so on Windows this is a backslash; the
        /// conversions below rely on that.
        /// </summary>
        static PathHelper()
        {
            WINDOWS_PATH_DIVIDER = new String(Path.DirectorySeparatorChar, 1);
        }

        public static string CalculateLogicalOpcaPathByItsHardDrivePath(string alarmHardDrivePath)
        {
            return CalculateLogicalPathWithoutExtensionByItsHardDrivePath(alarmHardDrivePath);
        }

        public static string CalculateLogicalOpctPathByItsHardDrivePath(string tagHardDrivePath)
        {
            return CalculateLogicalPathWithoutExtensionByItsHardDrivePath(tagHardDrivePath);
        }

        /// <summary>
        /// Scope is the logical path of the folder holding the tag file. For example
        /// "D:\P\Logical\Prg\a.opct" gives "Prg". A file sitting directly in Logical gives "".
        /// </summary>
        public static string CalculateOpcTagScopeByItsHardDrivePath(
            string tagHardDrivePath)
        {
            String hardDriPathOpcFolder = Path.GetDirectoryName(tagHardDrivePath);
            String opcTagLogicalPath = CalculateLogicalPathByHardDrivePath(hardDriPathOpcFolder);
            return opcTagLogicalPath;
        }

        /// <summary>
        /// Drops everything from the last dot onward, so "Prg/a.opct" becomes "Prg/a". A dot in a
        /// folder name with no file extension would cut the path there instead.
        /// </summary>
        private static String CalculateLogicalPathWithoutExtensionByItsHardDrivePath(String path)
        {
            String logicalPath = CalculateLogicalPathByHardDrivePath(path);
            int lastIndexOfOpcDot = logicalPath.LastIndexOf('.');
            if (lastIndexOfOpcDot < 0)
            {
                return logicalPath;
            }

            return logicalPath.Substring(0, lastIndexOfOpcDot);
        }

        /// <summary>
        /// Convert hard drive file path to logical file path which is relative to the
        /// 'Logical' package. For example, if the hard drive file path is
        /// "D:\\Projects\\PG1\\Logical\\Prog ram\\OPCUaServer.opcm", the 
        /// return will be "Prog ram/OPCUaServer.opcm".
        /// The hard drive path must have a 'Logical' folder to imply it has
        /// AS project. Otherwise it is impossible to find the AS project name to
        /// produce logical path.
        /// </summary>
        /// <param name="path">hard drive file/folder path.</param>
        /// <returns>the corresponding logical short path.</returns>
        public static String CalculateLogicalPathByHardDrivePath(String path)
        {
            // Null and empty input give "" and not an exception. Every failure below also returns
            // "".
            if ((path == null) || path.Equals(""))
            {
                return "";
            }

            // change the file path to the normalized one, in order to
            // work ok with the follwing code.
            String normPath = path;
            // Backslashes are turned into "/" first, so the searches below only need to look for
            // one divider.
            normPath = normPath.Replace(WINDOWS_PATH_DIVIDER, LOGICAL_PATH_DIVIDER);

            // logical index of the Logical folder, found as a whole folder name: with a divider
            // put before and after the path, the match's index is that of the name in the path.
            int logicalFolderIndex = (LOGICAL_PATH_DIVIDER + normPath + LOGICAL_PATH_DIVIDER).IndexOf(LOGICAL_PATH_DIVIDER + LOGICAL_PACKAGE_NAME + LOGICAL_PATH_DIVIDER);
            if (logicalFolderIndex < 0)
            {
                return "";
            }

            // logical index of the next significant folder after Logical folder.
            logicalFolderIndex = normPath.IndexOf(LOGICAL_PATH_DIVIDER, logicalFolderIndex + 1);
            if (logicalFolderIndex < 0)
            {
                return "";
            }

            // check if this AS project is the root level.
            if (logicalFolderIndex == normPath.Length - 1)
            {
                return "";
            }

            String index = normPath.Substring(logicalFolderIndex + 1);
            return index;
        }

        /// <summary>
        /// Convert logical file short path to hard drive file path.
        /// Let's say the logical path is "Program/OPCUaServer.opca",
        /// and the project folder is "D:\\workspaces\\projects\\PG1". So, the result will be
        /// "D:\\workspaces\\projects\\PG1\\Logical\\Program\\OPCUaServer.opca"
        /// </summary>
        /// <param name="logicalPath">logical short path.</param>
        /// <param name="projectDir">project directory in the harddrive.</param>
        /// <returns>
        /// the absolute part located in the hard drive, otherwise return ""
        /// if any empty parameter.
        /// </returns>
        public static String CalculateHardDrivePathByLogicalPath(
            String logicalPath,
            String projectDir)
        {
            // Either argument missing returns "" so callers can test for one empty value.
            if ((logicalPath == null) || logicalPath.Equals(""))
            {
                return "";
            }
            if ((projectDir == null) || projectDir.Equals(""))
            {
                return "";
            }

            // make sure the project folder ends up with divider.
            if (!projectDir.EndsWith(WINDOWS_PATH_DIVIDER))
            {
                projectDir += WINDOWS_PATH_DIVIDER;
            }

            // convert all path sperator to backslash.
            String powerLogicalPath = logicalPath.Replace("/", WINDOWS_PATH_DIVIDER);

            StringBuilder sb = new StringBuilder();
            sb.Append(projectDir);
            // append 'Logical' folder, we assume logical path is relative to
            // the 'Logical' folder.
            sb.Append(LOGICAL_PACKAGE_NAME);
            sb.Append(WINDOWS_PATH_DIVIDER);
            sb.Append(powerLogicalPath);

            return sb.ToString();
        }

        /// <summary>
        /// Expects the logical path without its extension, as produced by
        /// CalculateLogicalOpcaPathByItsHardDrivePath, and appends ".opca". For example "Prg/a"
        /// with "D:\P" gives "D:\P\Logical\Prg\a.opca".
        /// </summary>
        public static String CalculateHardDriveOpcaPathByLogicalPath(
            String logicalOpcaPath,
            String projectDir)
        {
            String hardDrivePathWithoutExt =
                    CalculateHardDrivePathByLogicalPath(logicalOpcaPath, projectDir);
            // An empty result means bad input. Returning it here stops a bare ".opca" from being
            // returned.
            if (hardDrivePathWithoutExt == null || hardDrivePathWithoutExt.Equals(""))
            {
                return "";
            }
            hardDrivePathWithoutExt += PathHelper.OPCA_PATH_EXT;
            return hardDrivePathWithoutExt;
        }
    }
}
