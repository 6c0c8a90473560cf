/*
 * Factory contract, under its own Guid, returning an IMfcLicenseManager.
 */
using System.Runtime.InteropServices;

namespace MIVEZA.License.Core
{
    [Guid("94D38563-37C7-46D7-9D5D-D67F696BB580")]
    public interface IMfcLicenseManagerFactory
    {
        IMfcLicenseManager GetInstance();
    }
}
