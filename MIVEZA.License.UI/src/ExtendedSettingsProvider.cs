/*
 * Persists the tool's settings as named properties in a "General" state inside one state file
 * under the user's application-data folder, and keeps server and proxy passwords in the credential
 * store instead. GetSetting, SetSetting and DeleteSetting each open the file afresh, so every
 * write loads, changes and saves the whole file by itself. License servers are stored as numbered
 * slot pairs of name and URL, and their credentials are keyed by name and URL joined with a
 * hyphen. Typed helpers for default server index, timeout, selected dongle and proxy are built on
 * these three calls.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MIVEZA.License.Core.Communication;
using MIVEZA.License.UI.Credentials;
using MIVEZA.Files;

using VALVINOR.TechnologyGuarding.Utility;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using VALVINOR.Core.Extensions;
using VALVINOR.TechnologyGuarding.Utility.Logging;

namespace MIVEZA.License.UI
{
    internal class ExtendedSettingsProvider
    {
        private static readonly FileInfo _settingsFile = new FileInfo(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VALVINOR", "TechnologyGuarding", "MIVEZA.License.UI.state"));

        public static bool SettingsFileExists
        {
            get
            {
                // FileInfo caches Exists from its first query; without Refresh, a file created or
                // deleted later by SetSetting would be reported wrongly through this shared static
                // instance.
                _settingsFile.Refresh();
                return _settingsFile.Exists;
            }
        }

        /// <summary>
        /// Returns defaultValue when the file is missing, fails to load or has no General state;
        /// once that state is found, its GetProperty result is returned in place of the default.
        /// </summary>
        public static string GetSetting(string propertyName, string defaultValue = "")
        {
            string retVal = defaultValue;

            if (SettingsFileExists)
            {
                var stateFile = new StateFile(_settingsFile.FullName, null, null);

                if (stateFile.Load())
                {
                    if (stateFile.FindState("General") is VersatileState state)
                    {
                        retVal = state.GetProperty(propertyName);

                        Logger.GetLogger().Write(propertyName + " = " + retVal, LoggingType.Debug);
                    }
                }
            }
            else
            {
                Logger.GetLogger().Write("File does not exists. " + _settingsFile.FullName, LoggingType.Warning);
            }

            return retVal;
        }

        /// <summary>
        /// Returns true after a save and false when any step throws; the exception is only logged.
        /// </summary>
        public static bool SetSetting(string propertyName, string propertyValue)
        {
            try
            {
                Logger.GetLogger().Write(propertyName + " = " + propertyValue, LoggingType.Trace);

                var stateFile = new StateFile(_settingsFile.FullName, null, null);
                VersatileState state = null;

                if (SettingsFileExists)
                {
                    stateFile.Load();

                    state = stateFile.FindState("General") as VersatileState;
                }

                // Creates the General state when the file is missing or lacks it, so the first
                // write also produces the file.
                if (state == null)
                {
                    state = new VersatileState("General");

                    stateFile.States.Add(state);
                }

                state.SetProperty(propertyName, propertyValue);
                stateFile.Save();

                return true;
            }
            catch (Exception ex)
            {
                Logger.GetLogger().Write(ex.ToString(), LoggingType.Error);
            }

            return false;
        }

        /// <summary>
        /// Slot 0 is always the built-in server with a fixed name and address, whatever is stored
        /// there; slots 1 to 9 are added only when both name and URL are non-empty. Example: slots
        /// 1 and 3 complete and slot 2 without a URL give three servers, from slots 0, 1 and 3.
        /// </summary>
        public static List<LicenseServer> GetLicenseServers()
        {
            List<LicenseServer> retVal = new List<LicenseServer>();

            var timeout = GetServerTimeout();

            for (int i = 0; i < 10; i++)
            {
                string serverName = GetSetting("LicServer_ServerName" + i.ToString());
                string url = GetSetting("LicServer_Url" + i.ToString());

                if (i == 0)
                {
                    serverName = ResourceStrings.BRLicenseServerHTTPS;
                    url = "https://license-gateway.example/gatewaysExt";

                    Credentials.Credentials credential = CredentialManager.ReadCredential(serverName + "-" + url);

                    // A missing credential yields an empty user name and password rather than
                    // null.
                    retVal.Add(new LicenseServer(url, credential?.UserName ?? "", credential?.Password ?? "", serverName, timeout));
                }
                else if (!serverName.IsNullOrEmpty() && !url.IsNullOrEmpty())
                {
                    Credentials.Credentials credential = CredentialManager.ReadCredential(serverName + "-" + url);

                    retVal.Add(new LicenseServer(url, credential?.UserName ?? "", credential?.Password ?? "", serverName, timeout));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes slots 0 to Count-1 in list order; slots at or above Count keep what was stored
        /// before.
        /// </summary>
        public static void SetLicenseServers(List<LicenseServer> licenseServers)
        {
            for (int i = 0; i < licenseServers.Count; i++)
            {
                SetSetting("LicServer_ServerName" + i.ToString(), licenseServers[i].Name);
                SetSetting("LicServer_Url" + i.ToString(), licenseServers[i].Url);

                // The credential is written under a key built from the current name and URL; a key
                // built from earlier values is not touched here.
                CredentialManager.CreateCredential(licenseServers[i].Name + "-" + licenseServers[i].Url, licenseServers[i].UserName, licenseServers[i].Password);
            }
        }

        /// <summary>
        /// Clears slots 1 to maxServerNumber-1 and leaves slot 0; a slot's credential is deleted
        /// only when both name and URL were stored, since its key is built from them.
        /// </summary>
        public static void DeleteLicenseServers(int maxServerNumber)
        {
            for (int i = 1; i < maxServerNumber; i++)
            {
                string serverName = GetSetting("LicServer_ServerName" + i.ToString());
                string url = GetSetting("LicServer_Url" + i.ToString());

                if (!serverName.IsNullOrEmpty() && !url.IsNullOrEmpty())
                {
                    CredentialManager.DeleteCredential(serverName + "-" + url);
                }

                DeleteSetting("LicServer_ServerName" + i.ToString());
                DeleteSetting("LicServer_Url" + i.ToString());
                DeleteSetting("LicServer_UserName" + i.ToString());
                DeleteSetting("LicServer_Password" + i.ToString());
            }
        }

        public static void SetDefaultServerIndex(int defaultServerIndex)
        {
            SetSetting("DefaultServerIndex", defaultServerIndex.ToString());
        }

        public static int GetDefaultServerIndex()
        {
            // A missing or non-numeric value parses to 0.
            int.TryParse(GetSetting("DefaultServerIndex", "0"), out int index);

            return index;
        }

        public static void SetServerTimeout(int serverTimeout)
        {
            SetSetting("ServerTimeout", serverTimeout.ToString());
        }

        /// <summary>
        /// Falls back to 300 when the value is missing, not an integer or outside 1 to 10000;
        /// "20000" gives 300, and so does "abc", because a failed parse leaves 0.
        /// </summary>
        public static int GetServerTimeout()
        {
            const int defaultTimeout = 300;

            int.TryParse(GetSetting("ServerTimeout", defaultTimeout.ToString()), out int timeout);

            if (timeout < 1 || timeout > 10000)
            {
                timeout = defaultTimeout;
            }

            return timeout;
        }

        public static void SetSelectedDongleId(string selectedDongleId)
        {
            SetSetting("SelectedDongleId", selectedDongleId);
        }

        public static string GetSelectedDongleId()
        {
            return GetSetting("SelectedDongleId", "");
        }


        public static void SetProxyData(ProxySettings proxySettings)
        {
            // A null settings object or an empty domain removes the stored domain and returns
            // without touching the Proxy credential.
            if (proxySettings?.Domain == null || proxySettings.Domain.IsNullOrEmpty())
            {
                DeleteSetting("ProxyDomain");

                return;
            }

            SetSetting("ProxyDomain", proxySettings.Domain ?? "");

            CredentialManager.CreateCredential("Proxy", proxySettings.UserName, proxySettings.Password);
        }

        /// <summary>
        /// Returns null when no Proxy credential is stored, even if a domain is.
        /// </summary>
        public static ProxySettings GetProxyData()
        {
            var domain = GetSetting("ProxyDomain", "");

            if (domain == null)
            {
                return null;
            }

            var credentials = CredentialManager.ReadCredential("Proxy");

            if (credentials != null)
            {
                return new ProxySettings
                {
                    Domain = domain,
                    UserName = credentials?.UserName,
                    Password = credentials?.Password
                };

            }

            return null;
        }

        /// <summary>
        /// Follows SetSetting's load path but does nothing when the file or General state is
        /// absent, so deleting never creates the file; errors are logged and swallowed.
        /// </summary>
        private static void DeleteSetting(string propertyName)
        {
            try
            {
                Logger.GetLogger().Write(propertyName, LoggingType.Trace);

                var stateFile = new StateFile(_settingsFile.FullName, null, null);
                VersatileState state = null;

                if (SettingsFileExists)
                {
                    stateFile.Load();

                    state = stateFile.FindState("General") as VersatileState;
                }

                if (state == null)
                {
                    return;
                }

                state.ClearPropertyByName(propertyName);

                stateFile.Save();
            }
            catch (Exception ex)
            {
                Logger.GetLogger().Write(ex.ToString(), LoggingType.Error);
            }
        }
    }
}
