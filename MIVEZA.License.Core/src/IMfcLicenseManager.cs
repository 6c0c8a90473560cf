/*
 * Declares license-file operations under a fixed interop Guid: the Add methods and
 * SaveLicenseFileIf take an int licenseFileHash and return bool, while CreateLicenseFileIf returns
 * an int.
 */
using System.Runtime.InteropServices;

namespace MIVEZA.License.Core
{
    [Guid("9E8C1764-02CF-4244-B0D7-3C2DB67FF8E8")]
    public interface IMfcLicenseManager
    {
        /// <summary>
        /// In every Add method, count defaults to 1 and pVersion to null.
        /// </summary>
        bool AddLicenseByIdentIf(int licenseFileHash, string licenseIdent, int count = 1, string pVersion = null);
        bool AddLicenseByLibraryNameIf(int licenseFileHash, string name, int count = 1, string pVersion = null);
        bool AddLicenseByOrderNumberIf(int licenseFileHash, string orderNumber, int count = 1, string pVersion = null);
        bool AddMotionLicenseIf(int licenseFileHash, string type, int axisCount, int channelCount = 1, int count = 1, string pVersion = null);
        int CheckFolderForLicenseNeed(string folder);
        int CreateLicenseFileIf();
        string GetLastErrorIf();
        IMfcLicenseManager InstanceIf();
        bool SaveLicenseFileIf(int licenseFileHash, string filePath);
    }
}
