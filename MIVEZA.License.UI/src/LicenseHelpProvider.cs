/*
 * Opens the compiled help file stored beside the parent control's assembly; any failure, such as a
 * missing file, is swallowed so the caller carries on.
 */
using System;
using System.IO;
using System.Windows.Forms;

using VALVINOR.TechnologyGuarding.Utility.Extensions;

namespace MIVEZA.License.UI
{
    internal static class LicenseHelpProvider
    {
        internal static void ShowHelp(Control parent)
        {
            try
            {
                var file = Path.Combine(parent.GetAssemblyFileInfo().DirectoryName, "technologyguarding.chm");
                
                Help.ShowHelp(parent, file);

            }
            catch (Exception)
            {

            }
        }
    }
}
