using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VALVINOR.TechnologyGuarding.Interfaces;
using VALVINOR.TechnologyGuarding.Interfaces.Results;
using Interfaces = VALVINOR.TechnologyGuarding.Interfaces;
namespace MIVEZA.License.Core.Results
{
    /// <summary>
    /// The outcome of an operation: its status messages. It has an error when an error, failure or debug message carries
    /// an exception or a text; a debug message without either is the record of a call that reported no error.
    /// </summary>
    public class Result : IResult
    {
        public List<IStatusMessage> StatusMessages { get; set; } = new List<IStatusMessage>();

        public bool HasError
        {
            get
            {
                return StatusMessages.Any(m => m.MessageType != Interfaces.Results.StatusMessageType.Info && m.MessageType != Interfaces.Results.StatusMessageType.Warning
                                               && (m.Exception != null || !string.IsNullOrEmpty(m.Message)));
            }
        }

        /// <summary>Takes over the other result's messages.</summary>
        public virtual void AddResult(IResult otherResult)
        {
            if (otherResult != null && !ReferenceEquals(otherResult, this))
                StatusMessages.AddRange(otherResult.StatusMessages);
        }

        public void WriteMessagesToCommandLine()
        {
            foreach (var message in StatusMessages.Where(m => !string.IsNullOrEmpty(m.Message)))
                Console.WriteLine("{0}: {1}", message.MessageType, message.Message);
        }
    }

    public class StatusMessage : IStatusMessage
    {
        public StatusMessage(string message, Interfaces.Results.StatusMessageType messageType = Interfaces.Results.StatusMessageType.Error)
        {
            Message = message;
            MessageType = messageType;
        }

        public StatusMessage(Exception exception, Interfaces.Results.StatusMessageType messageType = Interfaces.Results.StatusMessageType.Error)
            : this(exception == null ? null : exception.Message, messageType)
        {
            Exception = exception;
        }

        public string Message { get; set; }

        public Exception Exception { get; set; }

        public Interfaces.Results.StatusMessageType MessageType { get; set; }

        public override string ToString()
        {
            return MessageType + ": " + Message;
        }
    }

    /// <summary>A message about the licence portal's answer, with its HTTP status.</summary>
    public class ConnectionStatusMessage : StatusMessage
    {
        public ConnectionStatusMessage(HttpStatusCode httpStatusCode, Exception exception, Interfaces.Results.StatusMessageType messageType)
            : base(exception, messageType)
        {
            HttpStatusCode = httpStatusCode;
        }

        public HttpStatusCode HttpStatusCode { get; set; }
    }

    public class GetLicensesResult : Result, IGetLicensesResult
    {
        public List<Data.LicenseData> Licenses { get; set; } = new List<Data.LicenseData>();

        public List<Data.LicenseData> PendingLicenses { get; set; } = new List<Data.LicenseData>();

        public IEnumerable<ILicenseData> LicenseList
        {
            get { return Licenses; }
        }

        /// <summary>Takes over the other result's messages and licences.</summary>
        public void AddResult(GetLicensesResult otherResult)
        {
            base.AddResult(otherResult);
            if (otherResult == null || ReferenceEquals(otherResult, this)) return;
            Licenses.AddRange(otherResult.Licenses);
            PendingLicenses.AddRange(otherResult.PendingLicenses);
        }
    }

    public class GetLicenseContainersResult : Result
    {
        public List<Data.LicenseContainer> LicenseContainers { get; set; } = new List<Data.LicenseContainer>();

        public void AddResult(GetLicenseContainersResult otherResult)
        {
            base.AddResult(otherResult);
            if (otherResult != null && !ReferenceEquals(otherResult, this))
                LicenseContainers.AddRange(otherResult.LicenseContainers);
        }
    }

    public class GetContextFileResult : Result
    {
        public string ContextFileBuffer { get; set; }
    }

    internal class GetLicenseFileResult : Result
    {
        public Data.LicenseFile LicenseFile { get; set; }
    }

    public class GetLicenseResult : Result
    {
        public Data.LicenseData License { get; set; }
    }

    public class LicenseDialogResult : Result, ILicenseDialogResult
    {
        public VALVINOR.TechnologyGuarding.Interfaces.LicenseDialogResult DialogResult { get; set; }

        public string LicenseKey { get; set; }
    }
}
