// STAND-IN: the controller communication SDK: event arguments and handlers (see Simulation.cs).
using System;

namespace VALVINOR.AN.PviServices
{
    public delegate void PviEventHandler(object sender, PviEventArgs e);

    public delegate void CpuEventHandler(object sender, CpuEventArgs e);

    public delegate void VariableEventHandler(object sender, VariableEventArgs e);

    public delegate void ModuleEventHandler(object sender, ModuleEventArgs e);

    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    public delegate void CollectionErrorEventHandler(object sender, CollectionErrorEventArgs e);

    public enum Action
    {
        Connect,
        Connected,
        Disconnected,
        ChangeConnection,
        Read,
        Write,
        Download,
        Cancel,
        Search
    }

    public class PviEventArgs : EventArgs
    {
        public PviEventArgs(string name, string address, int errorCode, string language, Action action)
        {
            Name = name;
            Address = address;
            ErrorCode = errorCode;
            Action = action;
            ErrorText = Simulation.ErrorText(errorCode);
        }

        public string Name { get; private set; }

        public string Address { get; private set; }

        public int ErrorCode { get; private set; }

        public string ErrorText { get; private set; }

        public Action Action { get; private set; }
    }

    public class CpuEventArgs : PviEventArgs
    {
        public CpuEventArgs(string name, string address, int errorCode, string language, Action action, DateTime dateTime)
            : base(name, address, errorCode, language, action)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; private set; }
    }

    public class VariableEventArgs : PviEventArgs
    {
        public VariableEventArgs(string name, string address, int errorCode, string language, Action action)
            : base(name, address, errorCode, language, action)
        {
        }
    }

    public class ModuleEventArgs : PviEventArgs
    {
        public ModuleEventArgs(string name, string address, int errorCode, string language, Action action, int percentage)
            : base(name, address, errorCode, language, action)
        {
            Percentage = percentage;
        }

        /// <summary>How much of a download is done, 0 to 100.</summary>
        public int Percentage { get; private set; }
    }

    public class ErrorEventArgs : PviEventArgs
    {
        public ErrorEventArgs(string name, string address, int errorCode, string language, Action action)
            : base(name, address, errorCode, language, action)
        {
        }
    }

    public class CollectionErrorEventArgs : ErrorEventArgs
    {
        public CollectionErrorEventArgs(string name, string address, int errorCode, string language, Action action, System.Collections.ICollection newItems)
            : base(name, address, errorCode, language, action)
        {
            NewItems = newItems;
        }

        /// <summary>The names of the items that came into the collection.</summary>
        public System.Collections.ICollection NewItems { get; private set; }
    }
}
