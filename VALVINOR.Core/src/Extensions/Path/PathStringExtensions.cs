using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VALVINOR.Core.Extensions.Path
{
    public static class PathStringExtensions
    {
        /// <summary>
        /// The file path is made relative to targetPath treated as a directory; the result is empty
        /// when the two share no root.
        /// </summary>
        public static string GetRelativePath(this string filePath, string targetPath)
        {
            var fi = new FileInfo(filePath);
            var di = new DirectoryInfo(targetPath);
            return fi.GetRelativePath(di);
        }

        /// <summary>
        /// Converts a relative path to an absolute path, using the source as root directory for the given relative path.
        /// </summary>
        /// <param name="instance">The relative path as string.</param>
        /// <param name="source">The root source directory.</param>
        /// <returns>A string with the absolute path.</returns>
        public static string GetAbsolutePath(this string instance, string source)
        {
            // Only backslash-style relative prefixes are recognized; "../" is returned as it
            // stands.
            if (instance.StartsWith(@"..\") || instance.StartsWith(@".\"))
            {
                // FileInfo.FullName resolves the ".." and "." segments against source.
                var fileInfo = new FileInfo(System.IO.Path.Combine(source, instance));
                return fileInfo.FullName;
            }
            else if (instance.StartsWith(@"\"))
            {
                // A leading backslash is taken as relative to source and appended to it directly,
                // so a trailing backslash on source doubles the separator.
                return source + instance;
            }
            return instance;
        }

        /// <summary>
        /// Converts the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="prjBaseFolder">The proj base folder.</param>
        /// <returns>System.String.</returns>
        public static string ConvertPath(this string path, string prjBaseFolder)
        {
            // With no target folder, only the project-folder rules below apply.
            return path.ConvertPath(prjBaseFolder, null);
        }

        /// <summary>
        /// Converts a file path to the related source path by removing the base file path
        /// or, if a relative path is given (..\ or .\), it converts the relative path to
        /// a absolute path.
        /// </summary>
        /// <param name="path">The file path as string.</param>
        /// <param name="prjBaseFolder">The base file path as string.</param>
        /// <param name="targetBaseFolder">The target base folder.</param>
        /// <returns>A string instance with the converted path.</returns>
        public static string ConvertPath(this string path, string prjBaseFolder, string targetBaseFolder)
        {
            // With neither base folder set, the path is returned as given, and no slash conversion
            // is done.
            if (string.IsNullOrEmpty(prjBaseFolder) && string.IsNullOrEmpty(targetBaseFolder))
            {
                return path;
            }
            // Forward slashes are turned into backslashes first, so that the prefix checks below
            // see one separator style.
            if (!path.IsNullOrEmpty() && path.Contains(@"/"))
            {
                path = path.Replace("/", @"\");
            }
            if (!prjBaseFolder.IsNullOrEmpty() && prjBaseFolder.Contains(@"/"))
            {
                prjBaseFolder = prjBaseFolder.Replace("/", @"\");
            }
            if (!targetBaseFolder.IsNullOrEmpty() && targetBaseFolder.Contains(@"/"))
            {
                targetBaseFolder = targetBaseFolder.Replace("/", @"\");
            }
            // This check runs before the target check, so paths rooted with a backslash always
            // become absolute when prjBaseFolder is given.
            if (prjBaseFolder != null && path.StartsWith(@"\"))
            {
                return prjBaseFolder.TrimEnd('\\') + path;
            }
            if (path.StartsWith(@"..\") || path.StartsWith(@".\"))
            {
                // The project folder takes priority as the base; the target folder is used only
                // when no project folder is given.
                return GetAbsolutePath(path, prjBaseFolder ?? targetBaseFolder);
            }
            if (!targetBaseFolder.IsNullOrEmpty() && path.StartsWith(targetBaseFolder, StringComparison.OrdinalIgnoreCase))
            {
                // An absolute path under the target folder becomes relative to it, as a "..\"
                // style path.
                return path.GetRelativePath(targetBaseFolder);
            }
            if (!prjBaseFolder.IsNullOrEmpty() && path.StartsWith(prjBaseFolder, StringComparison.OrdinalIgnoreCase)
                && (path.Length == prjBaseFolder.Length || prjBaseFolder.EndsWith(@"\") || path[prjBaseFolder.Length] == '\\'))
            {
                // A path under the project folder becomes rooted at it: "C:\prj\src\a.cs" with
                // "C:\prj" gives "\src\a.cs".
                return path.Remove(0, prjBaseFolder.Length).TrimStart('\\').Insert(0, @"\");
            }
            return path;
        }

        /// <summary>
        /// Determines whether the specified path is a relative path.
        /// </summary>
        /// <param name="instance">The file path as string.</param>
        /// <returns>
        ///   <c>true</c> if [is relative path] [the specified path]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsRelativePath(this string instance)
        {
            // Only "..\" and ".\" prefixes count; a bare name such as "a.txt" is not treated as
            // relative.
            return instance.StartsWith(@"..\") || instance.StartsWith(@".\");
        }
    }
}
