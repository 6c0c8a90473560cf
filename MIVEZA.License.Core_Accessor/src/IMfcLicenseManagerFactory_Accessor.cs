namespace MIVEZA.License.Core
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    /// MIVEZA.License.Core.IMfcLicenseManagerFactory Accessor
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManagerFactory")]
    public interface IMfcLicenseManagerFactory_Accessor
    {
        
        /// <summary>
        /// IMfcLicenseManagerFactory_Accessor.GetInstance
        /// </summary>
        [ShadowingAttribute("GetInstance@0")]
        MIVEZA.License.Core.IMfcLicenseManager GetInstance();
    }
}
