namespace MIVEZA.License.Gateways.Data
{
    /// <summary>
    /// Identifies a licensing system by its unsigned firm code.
    /// </summary>
    public class LicensingSystemData
    {
        public uint FirmCode { get; set; }
    }
}
