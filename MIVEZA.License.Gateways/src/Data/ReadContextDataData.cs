/*
 * Holds values read from a license context as public fields rather than properties, with times,
 * sizes and several counters kept as strings.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class ReadContextDataData 
    {
        public string ActivationTime;
        public string CmBoxSerial;
        public string Coli;
        public string ExpirationTime;
        public string ExtendedProtectedData;
        public int FeatureMap;
        public int FirmAccessCounter;
        public string FirmItemText;
        /// <summary>
        /// Firmcode is an int here, unlike the uint FirmCode in the activation and licensing system
        /// types.
        /// </summary>
        public int Firmcode;
        public string HiddenData;
        /// <summary>
        /// The sizes and UnitCounter are strings, while FeatureMap and LicenseQuantity are ints, so
        /// callers parse the strings themselves.
        /// </summary>
        public string HiddenDataSize;
        public int LicenseQuantity;
        public uint ProductCode;
        public string ProductItemText;
        public string ProtectedData;
        public string SecretData;
        public string SecretDataSize;
        public string UnitCounter;
        public string UsagePeriod;
        public string UserData;
    }
}
