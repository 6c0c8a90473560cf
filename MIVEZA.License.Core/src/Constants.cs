namespace MIVEZA.License.Core
{
    /// <summary>The firm codes of the maker's licences.</summary>
    public static class Constants
    {
        /// <summary>The firm code of the maker's hardware licences.</summary>
        public const uint FirmItemCode = 101652;

        /// <summary>The firm code of the maker's software licences.</summary>
        public const uint SoftwareLicenseFirmItemCode = 6000101;

        /// <summary>Licences of a lower firm code are not the maker's and are left out.</summary>
        public const uint IgnoreFirmItemCodesUnder = 100000;
    }
}
