namespace MIVEZA.License.Core
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// MIVEZA.License.Core.IMfcLicenseManager Accessor
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager")]
    public interface IMfcLicenseManager_Accessor
    {
        
        /// <summary>
        /// IMfcLicenseManager_Accessor.AddLicenseByIdentIf
        /// </summary>
        [ShadowingAttribute("AddLicenseByIdentIf@4")]
        System.Boolean AddLicenseByIdentIf(System.Int32 licenseFileHash, System.String licenseIdent, [Optional]System.Int32 count, [Optional]System.String pVersion);

        /// <summary>
        /// IMfcLicenseManager_Accessor.AddLicenseByLibraryNameIf
        /// </summary>
        [ShadowingAttribute("AddLicenseByLibraryNameIf@4")]
        System.Boolean AddLicenseByLibraryNameIf(System.Int32 licenseFileHash, System.String name, [Optional]System.Int32 count, [Optional]System.String pVersion);

        /// <summary>
        /// IMfcLicenseManager_Accessor.AddLicenseByOrderNumberIf
        /// </summary>
        [ShadowingAttribute("AddLicenseByOrderNumberIf@4")]
        System.Boolean AddLicenseByOrderNumberIf(System.Int32 licenseFileHash, System.String orderNumber, [Optional]System.Int32 count, [Optional]System.String pVersion);

        /// <summary>
        /// IMfcLicenseManager_Accessor.AddMotionLicenseIf
        /// </summary>
        [ShadowingAttribute("AddMotionLicenseIf@6")]
        System.Boolean AddMotionLicenseIf(System.Int32 licenseFileHash, System.String type, System.Int32 axisCount, [Optional]System.Int32 channelCount, [Optional]System.Int32 count, [Optional]System.String pVersion);

        /// <summary>
        /// IMfcLicenseManager_Accessor.CheckFolderForLicenseNeed
        /// </summary>
        [ShadowingAttribute("CheckFolderForLicenseNeed@1")]
        System.Int32 CheckFolderForLicenseNeed(System.String folder);

        /// <summary>
        /// IMfcLicenseManager_Accessor.CreateLicenseFileIf
        /// </summary>
        [ShadowingAttribute("CreateLicenseFileIf@0")]
        System.Int32 CreateLicenseFileIf();

        /// <summary>
        /// IMfcLicenseManager_Accessor.GetLastErrorIf
        /// </summary>
        [ShadowingAttribute("GetLastErrorIf@0")]
        System.String GetLastErrorIf();

        /// <summary>
        /// IMfcLicenseManager_Accessor.InstanceIf
        /// </summary>
        [ShadowingAttribute("InstanceIf@0")]
        MIVEZA.License.Core.IMfcLicenseManager InstanceIf();

        /// <summary>
        /// IMfcLicenseManager_Accessor.SaveLicenseFileIf
        /// </summary>
        [ShadowingAttribute("SaveLicenseFileIf@2")]
        System.Boolean SaveLicenseFileIf(System.Int32 licenseFileHash, System.String filePath);
    }
}
