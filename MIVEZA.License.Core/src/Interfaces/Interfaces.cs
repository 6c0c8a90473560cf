using System;
using System.Collections.Generic;

namespace VALVINOR.TechnologyGuarding.Interfaces
{
    /// <summary>A licence: what it is and how many of it a container holds.</summary>
    public interface ILicenseData
    {
        string Name { get; }

        string Description { get; }

        string OrderNumber { get; }

        string Category { get; }

        int Count { get; }

        UInt32 FirmCode { get; }

        UInt32 ProductCode { get; }

        bool IsValid { get; }
    }

    /// <summary>How the licensing dialog was closed.</summary>
    public enum LicenseDialogResult
    {
        Cancel,
        OfflineActivationSuccessful,
        OfflineRequestFileSuccessfulCreated,
        LicenseFileApplied
    }

    /// <summary>The installed licences and the licensing dialog.</summary>
    public interface ILicenseManager
    {
        IEnumerable<ILicenseData> GetAvailableLicenses();

        Results.ILicenseDialogResult ShowLicenseDialog();
    }
}

namespace VALVINOR.TechnologyGuarding.Interfaces.Results
{
    public interface ILicenseDialogResult : IResult
    {
        LicenseDialogResult DialogResult { get; }

        string LicenseKey { get; }
    }

    /// <summary>
    /// Error is value 0, so an unset status defaults to Error.
    /// </summary>
    public enum StatusMessageType
    {
        Error,
        Warning,
        Info,
        Debug,
        Failure
    }

    public interface IStatusMessage
    {
        string Message { get; }

        Exception Exception { get; }

        StatusMessageType MessageType { get; }
    }

    /// <summary>The outcome of an operation: its messages, and whether one of them is an error.</summary>
    public interface IResult
    {
        bool HasError { get; }

        List<IStatusMessage> StatusMessages { get; }

        void AddResult(IResult otherResult);
    }

    public interface IGetLicensesResult : IResult
    {
        IEnumerable<ILicenseData> LicenseList { get; }
    }
}
