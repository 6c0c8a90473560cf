// STAND-IN: the ANSL transfer service of the installer (a plain stand-in, built into 005's assembly): it reads the error
// report of a controller's last installation. The simulated controller keeps none, so the report is empty.
using System;
using System.Collections.Generic;
using VALVINOR.AN.PviServices;

namespace MIVEZA.ANSLServices.Transfer
{
    public class ErrorReportArgs : EventArgs
    {
        public ErrorReportArgs(IList<string> errors)
        {
            Errors = errors;
        }

        /// <summary>The errors of the controller's last installation.</summary>
        public IList<string> Errors { get; private set; }
    }

    public class Transfer : IDisposable
    {
        private readonly Cpu _cpu;

        public Transfer(Cpu cpu)
        {
            _cpu = cpu;
        }

        public event EventHandler<ErrorReportArgs> ReportReceived;

        /// <summary>Reads the error report of the controller; ReportReceived follows.</summary>
        public void GetErrors()
        {
            ReportReceived?.Invoke(_cpu, new ErrorReportArgs(new List<string>()));
        }

        public void Dispose()
        {
        }
    }
}
