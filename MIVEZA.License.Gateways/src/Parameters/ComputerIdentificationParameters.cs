/*
 * Gathers the machine name, the OS organization from WMI and the MAC address of the first
 * operational network interface once at construction. It renders them as the URL-encoded PCNAME,
 * COMPANY and MACADDR pairs that BaseParameters appends to every posted query.
 */
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Web;

namespace MIVEZA.License.Gateways.Parameters
{
    public class ComputerIdentificationParameters
    {
        public ComputerIdentificationParameters()
        {
            ComputerName = System.Environment.MachineName;
            CompanyName  = GetCompanyName();
            MacAddress   = GetMacAddress();
        }

        public string CompanyName { get; }
        public string ComputerName { get; }
        public string MacAddress { get; }

        private static string GetMacAddress()
        {
            // Enumeration order decides which operational interface is used; the result is null
            // when no interface is up.
            var macAddr =
                (from nic in NetworkInterface.GetAllNetworkInterfaces()
                 where nic.OperationalStatus == OperationalStatus.Up
                 select nic.GetPhysicalAddress().ToString()
                ).FirstOrDefault();
            return macAddr;
        }

        private static string GetCompanyName()
        {
            var result = "";
            try
            {
                var mos = new ManagementClass("Win32_OperatingSystem");
                foreach (var managementBaseObject in mos.GetInstances())
                {
                    // A null Organization makes ToString throw, which the catch turns into an
                    // empty string; the loop stops at the first non-empty value.
                    result = managementBaseObject["Organization"].ToString();
                    if (!string.IsNullOrEmpty(result))
                    {
                        break;
                    }
                }
            }
            catch
            {
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Values are URL-encoded here, unlike the gateway-specific part of the query built by the
        /// parameter classes.
        /// </summary>
        public string GetQueryString()
        {
            var query = $@"PCNAME={HttpUtility.UrlEncode(ComputerName)}&COMPANY={HttpUtility.UrlEncode(CompanyName)}&MACADDR={HttpUtility.UrlEncode(MacAddress)}";
            return query;
        }
    }
}
