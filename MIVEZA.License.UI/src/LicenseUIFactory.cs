/*
 * Opens MainForm as a modal dialog, either from a parameter file path or from an in-memory
 * LicenseParameter. Either way the dialog can be owned by a native window passed as a raw handle.
 * Both methods wrap a non-zero handle in Win32Window and pass it as the owner; a zero handle shows
 * the form without an explicit owner. The instance method implements IMfcLicenseUIFactory, and the
 * Guid attribute gives the class a fixed COM identifier.
 */
using VALVINOR.TechnologyGuarding.Utility;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using VALVINOR.Core.Extensions;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MIVEZA.License.UI
{
    [Guid("0C2FA7E7-09C0-4DC4-A7DE-4876008BCD97")]
    public class LicenseUIFactory : IMfcLicenseUIFactory
    {
        /// <summary>
        /// Show the license UI.
        /// </summary>
        /// <param name="licenseParameterFile">The license parameter file.</param>
        /// <param name="handle">The window handle.</param>
        public void ShowDialog(string licenseParameterFile, IntPtr handle)
        {
            Win32Window mFrmParent = null;
            // Null, empty or non-existent paths are rejected before any window is created; the
            // exception's message text is the parameter name.
            if (licenseParameterFile.IsNullOrEmpty() || !File.Exists(licenseParameterFile))
            {
                throw new ArgumentException("licenseParameterFile");
            }

            if (handle != IntPtr.Zero)
            {
                mFrmParent = new Win32Window(handle);
            }

            MainForm mFrm = new MainForm(licenseParameterFile);

            // ShowDialog blocks the caller until the form closes; with an owner, the form stays
            // modal over that native window.
            if (mFrmParent != null)
            {
                mFrm.ShowDialog(mFrmParent);
            }
            else
            {
                mFrm.ShowDialog();
            }
        }

        /// <summary>
        /// Show the license UI.
        /// </summary>
        /// <param name="licenseParameter">The license parameter.</param>
        /// <param name="handle">The window handle.</param>
        public static void ShowDialog(LicenseParameter licenseParameter, IntPtr handle)
        {
            Win32Window mFrmParent = null;
            if (handle != IntPtr.Zero)
            {
                mFrmParent = new Win32Window(handle);
            }

            // The parameter object goes straight to MainForm; this overload does no checks of its
            // own before showing the form.
            MainForm mFrm = new MainForm(licenseParameter);

            if (mFrmParent != null)
            {
                mFrm.ShowDialog(mFrmParent);
            }
            else
            {
                mFrm.ShowDialog();
            }
        }

    }
}
