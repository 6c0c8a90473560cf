using System;
using System.IO;
using System.Reflection;
using VALVINOR.OPC.Monitor.Auxiliaries;

namespace VALVINOR.OPC.MonitorData
{
    /// <summary>
    /// Prepares the client library before any item is monitored.
    /// </summary>
    public class Foundation : VALVINOR.OPC.Monitor.Auxiliaries.IFoundation
    {
        /// <summary>
        /// This field is static, so all instances share it. Only a failing Init sets it, and a
        /// later successful Init leaves the old exception in place.
        /// </summary>
        private static Exception lastOccuredException;

        #region constructor
        #endregion

        #region properties 
        public Exception LastOccuredException
        {
            get
            {
                return lastOccuredException;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Does all the basic initialization of the TsOpcNet library
        /// </summary>
        /// <returns>
        /// False in the case of an error. 
        /// In this case the LastOccuredException property should be consulted.
        /// </returns>
        public bool Init()
        {
            // If one step throws, the later steps are skipped. For example, a failed licence check
            // means the local-time setting is never applied.
            try
            {
                // path to log-file of TsOpcNet
                string logPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "VALVINOR.OPC.Monitor.log"); 
                
                // enable TsOpcNet logging
                TsOpcNet.TsOpcLogger.Enable(
                    logPath,        // path to log-file
                    100000,         // max Size of log-file in Bytes
                    Technosoftware.Logging.LogSeverity.Debug
                );
                
                // validate licence of TsOpcNet - is necessary for using the MonitorData class library
                TsOpcNet.TsOpcFramework.ValidateLicense("YOUR-LICENSE-KEY");

                // TsOpcNet UTC setting: no UTC-time-conversion!
                TsOpcNet.TsOpcFramework.TimeAsUTC = false;

                return true;
            }
            catch(Exception e)
            {
                lastOccuredException = e;
                return false;
            }
        }

        /// <summary>
        /// There is nothing to release, so this always reports success.
        /// </summary>
        public bool Deinit()
        {
            return true;
        }
        #endregion

        #region private methods
        #endregion
    }
}
