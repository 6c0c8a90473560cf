namespace MIVEZA.License.Core
{
    using System.IO;
    using MIVEZA.License.Core.Communication;
    using MIVEZA.License.Core.HelpClasses;

    /// <summary>
    /// When using the PrepareLicenseUsage method, some additional information can/have to be supplied in this struct.
    /// All elements that are not marked as optional have to be given.
    /// </summary>
    public class SetLicenseParameters : GetLicenseParameters
    {
        /// <summary>
        /// Shared instance with no server, exchange file or ticket list.
        /// </summary>
        internal static SetLicenseParameters DefaultParameters = new SetLicenseParameters(null, null, null);

        /// <summary>
        /// Standard constructor for setting the parameters for "SetLicense"
        /// </summary>
        /// <param name="server">Connection to the LicenseServer</param>
        /// <param name="fileInfo">Information about the license exchange file (needed in while etherNET is being setup while preparing)</param>
        /// <param name="tickedIdentList">The identification string for some provided licenses (needed to find the licenses on the server side)</param>
        public SetLicenseParameters(LicenseServer server = null, FileInfo fileInfo = null, string[] tickedIdentList = null)
            : base(null, 101652u, true, false)
        {
            this.LicenseServer = server;
            this.FileInfo = fileInfo;
            // The array is stored as given; later changes to it by the caller show through this
            // property.
            this.TicketIdentList = tickedIdentList;
        }

        /// <summary>
        ///     Accesses the <see cref="FileInfo" /> property of the object.
        /// </summary>
        public FileInfo FileInfo { get; set; }

        /// <summary>
        ///     Gets or Sets the Tickets license Identificationstring (should have a single backslash between product and version,
        ///     e.g.: A41_3_xx).
        /// </summary>
        public string[] TicketIdentList { get; set; }
    }
}
