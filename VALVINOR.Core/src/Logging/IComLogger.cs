/*
 * Declares a COM-callable logging contract that takes a logger name, caller and message text.
 */
using System.Runtime.InteropServices;

namespace VALVINOR.Core.Logging
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable interface identity.
    /// </summary>
    [ComVisible(true)]
    [Guid("0A2F098D-BF99-492f-8986-E6F557C1083B")]
    public interface IComLogger
    {
        void Write(string uniqueLoggerName, string caller, string text);
    }
}
