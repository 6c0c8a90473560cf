using System;
using System.Windows.Forms;
using MIVEZA.License.Core.Data;
using VALVINOR.TechnologyGuarding.Utility.Attributes;

namespace MIVEZA.License.UI
{
    /// <summary>How a licence of the list stands against what the project needs.</summary>
    internal enum LicenseCountType
    {
        [LocalizableDescription("LicenseCountType_Ok", typeof(ResourceStrings))]
        Ok,
        [LocalizableDescription("LicenseCountType_Error", typeof(ResourceStrings))]
        Error,
        [LocalizableDescription("LicenseCountType_Unknown", typeof(ResourceStrings))]
        Unknown,
        OnlineLicense,
        None
    }

    /// <summary>The actions that the main page starts.</summary>
    public enum StartedActionType
    {
        ActivateLicenseOnline,
        ActivateLicenseByFile,
        RequestLicenseOffline,
        CreateLicenseFileByContentFile
    }

    internal enum LicensesListViewMessageType
    {
        Information,
        Warning,
        Error,
        Wait
    }

    public delegate void BackClickedEventHandler(object sender, BackClickedEventArgs e);

    internal delegate void StartedActionEventHandler(object sender, StartedActionEventArgs e);

    /// <summary>A page that the main window shows in place of its main page.</summary>
    internal interface ILicenseUserControl : IDisposable
    {
        event BackClickedEventHandler BackClicked;

        void SaveControlSettings();

        void LoadControlSettings();
    }

    /// <summary>A line of the licence list: a container's licence against the project's.</summary>
    internal interface ILicenseUiData
    {
        LicenseData DongleLicense { get; }

        LicenseData ProjectLicense { get; }

        string OrderNumber { get; }

        string Description { get; }

        string GroupText { get; }

        LicenseCountType CountType { get; }

        string Count { get; }

        int MissingLicensesCount { get; }
    }

    /// <summary>A native window as the owner of a form.</summary>
    internal class Win32Window : IWin32Window
    {
        public Win32Window(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }
    }

    /// <summary>The licence UI for native host programs.</summary>
    [System.Runtime.InteropServices.Guid("5E2B0A4C-2F4E-4B49-9C1D-7A3E6B0C8D21")]
    public interface IMfcLicenseUIFactory
    {
        void ShowDialog(string licenseParameterFile, IntPtr handle);
    }
}
