using System;

namespace MIVEZA.Forms
{
#pragma warning disable 1591
    public delegate void SelectedIndexChangedHandler( object sender, EventArgs e );

    public enum Permission
    {
        /// <summary>
        /// Values are explicit so the numbers stay fixed if members are reordered or inserted.
        /// </summary>
        Edit = 0,
        Encrypt = 1,
        Build = 2,
        Debug = 3,
        Monitor = 4,
        WriteVariables = 5,
        Transfer = 6,
        Force = 7,
        CpuServices = 8,
    }

    /// <summary> Results for skip dialog. </summary>
    [System.Runtime.InteropServices.ComVisible( false )]
    public enum SkipDialogResult
    {
        /// <summary>
        /// None is zero, so an unassigned result reads as None rather than as any user choice.
        /// </summary>
        None = 0,
        Cancel = 1,
        Skip = 2,
        SkipAll = 3,
        Yes = 4,
        YesAll = 5,
        No = 6,
        NoAll = 7,
        Retry = 8,
    }

    public enum SkipDialogImage
    {
        Error = 0,
        Information = 1,
        Question = 2,
        Warning = 3,
        None = 4,
    }

    public enum DebugAction
    {
        SetBreakpoint = 0,
        Powerflow = 1,
        LineCoverage = 2,
    }

    /// <summary>
    /// Results for timeout feature of the extended message box.
    /// </summary>
    public enum ExtendedMessageBoxTimeoutResult
    {
        Default = 0,
        /// <summary> User clicked Cancel button. </summary>
        Cancel = 1,
        /// <summary> The message box was closed by <see cref="System.Windows.Forms.Timer"/>. </summary>
        Timeout = 2,
    }

    /// <summary>
    /// Results from the extended message box.
    /// </summary>
    public static class ExtendedMessageBoxResult
    {

        /// <summary>
        /// These are const, so callers compile the literal text in. Changing a string needs every
        /// consuming assembly rebuilt, and results are compared as text.
        /// </summary>
        public const string Ok = "OK";
        public const string Cancel = "Cancel";
        public const string Yes = "Yes";
        public const string No = "No";
        public const string Abort = "Abort";
        public const string Retry = "Retry";
        public const string Ignore = "Ignore";
        public const string Timeout = "Timeout";

    }

    /// <summary>
    /// Buttons for message dialog.
    /// </summary>
    public enum StandardMessageBoxButton
    {
        /// <summary>
        /// Values other than Ok are distinct powers of two, so buttons can be OR-ed into one value.
        /// Ok is zero, so it cannot be detected inside a combination and is what a default value
        /// means.
        /// </summary>
        Ok = 0,
        Cancel = 1,
        Yes = 2,
        No = 4,
        Abort = 8,
        Retry = 16,
        Ignore = 32,
    }
#pragma warning restore 1591
}
