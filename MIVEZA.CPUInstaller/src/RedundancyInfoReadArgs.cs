/*
 * Turns a redundancy information record and a partner address into a dictionary of labelled
 * strings for display. The constructor fills every entry in one pass. GetSafeString turns missing
 * values into the text "null". If the active, inactive, local or partner configuration is absent,
 * its entries are stored as real null values instead. The primary and secondary address lists get
 * one numbered key per element.
 */
using System;
using MIVEZA.ANSLServices.Transfer;
using System.Net;
using MIVEZA.Base;
using System.Xml.Serialization;
using System.Collections.Generic;
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    /// <summary>
    /// Warpper argument for Redu info made clear, so that the internal filds are converted to human readable strings
    /// </summary>
    public partial class RedundancyInfoReadArgs : EventArgs
    {
        /// <summary>
        /// Keys are fixed labels, and Dictionary.Add throws on a repeated key, so each label
        /// appears once per instance.
        /// </summary>
        public Dictionary<string, string> redInfoString;
        
        public RedundancyInfoReadArgs(RedundancyInformation reduInfo, IPAddress rcpuPartnerIp)
        {
            redInfoString = new Dictionary<string, string>();
            // The numeric switch state is cast to RedundancySwitchPossibility and shown by its
            // enum name; a value with no named member prints as its number.
            string switchLevel = ((RedundancySwitchPossibility)reduInfo.CpuRedundancySwitchState).ToString();
            redInfoString.Add("Switchover level", switchLevel);
            // Added as is, so a null id stays null rather than becoming the text "null".
            redInfoString.Add("ConfigurationId", reduInfo.ConfigurationId);
            redInfoString.Add("CpuRedundancyLink", GetSafeString(reduInfo.CpuRedundancyLink));
            redInfoString.Add("SynchronisationDone", GetSafeString(reduInfo.SynchronisationDone));

            string activeIpString = null;
            string activeIpClusterString = null;

            if (reduInfo.IpConfigurations.Active != null)
            {
                activeIpString = GetSafeString(reduInfo.IpConfigurations.Active.IpAdress);
                activeIpClusterString = GetSafeString(reduInfo.IpConfigurations.Active.ClusterIpAdress);
            }
            redInfoString.Add("ActiveIpAdress", activeIpString);
            redInfoString.Add("ActiveIpAdressCluster", activeIpClusterString);

            string inactiveIpString = null;
            string inactiveIpClusterString = null;

            if (reduInfo.IpConfigurations.Inactive != null)
            {
                inactiveIpString = GetSafeString(reduInfo.IpConfigurations.Inactive.IpAdress);
                inactiveIpClusterString = GetSafeString(reduInfo.IpConfigurations.Inactive.ClusterIpAdress);
            }
            redInfoString.Add("InactiveIpAdress", inactiveIpString);
            redInfoString.Add("InactiveIpAdressCluster", inactiveIpClusterString);

            string localIpString = null;
            string partnerIpString = null;
            if(reduInfo.IpConfigurations.Local != null)
            {
                localIpString = GetSafeString(reduInfo.IpConfigurations.Local.IpAdress);
            }
            if (reduInfo.IpConfigurations.Partner != null)
            {
                partnerIpString = GetSafeString(reduInfo.IpConfigurations.Partner.IpAdress);
            }
            redInfoString.Add("LocalIP", localIpString);
            redInfoString.Add("PartnerIP", partnerIpString);

            // Indexes start at 0 for each list, e.g. two primary entries give the keys
            // IpAddressConfigurationPrimary0 and IpAddressConfigurationPrimary1.
            int i = 0;
            foreach (IpAdressConfiguration item in reduInfo.IpConfigurations.Primary)
            {
                redInfoString.Add("IpAddressConfigurationPrimary" + i, GetSafeString(item.IpAdress));
                i++;
            }
            int j = 0;
            foreach (IpAdressConfiguration item in reduInfo.IpConfigurations.Secundary)
            {
                redInfoString.Add("IpAddressConfigurationSecondary" + j, GetSafeString(item.IpAdress));
                j++;
            }

            redInfoString.Add("RCPUPartnerIp", GetSafeString(rcpuPartnerIp));
        }

        /// <summary>
        /// Returns the literal text "null" for a null input, otherwise the object's ToString
        /// result, such as an IPAddress in its usual text form.
        /// </summary>
        private string GetSafeString(object input)
        {
            if (input == null)
                return "null";

            return input.ToString();
        }
    }
}
