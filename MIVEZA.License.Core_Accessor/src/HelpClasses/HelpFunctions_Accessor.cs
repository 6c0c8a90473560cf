/*
 * Forwards to two static, non-public members of HelpFunctions through InvokeStatic, so no instance
 * is needed. One takes a LicenseData and returns a string. The other takes a sequence of
 * LicenseData and returns a GetLicensesResult.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using MIVEZA.License.Core.Data;
    using MIVEZA.License.Core.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Collections.Generic;
    
    
    [ShadowingAttribute("MIVEZA.License.Core.HelpClasses.HelpFunctions")]
    public class HelpFunctions_Accessor : BaseShadow {
        
        /// <summary>
        /// Resolved once. Both methods below call through it, because neither target member is an
        /// instance member.
        /// </summary>
        protected static PrivateType m_privateType;
        
        static HelpFunctions_Accessor() {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.HelpClasses.HelpFunctions");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="This is a shadow class constructor.")]
        public HelpFunctions_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        public static HelpFunctions_Accessor AttachShadow(Object b) {
            return new HelpFunctions_Accessor(new PrivateObject(b, m_privateType));
        }
        
        [ShadowingAttribute("GetFilePathFromLicenseData@1")]
        public static string GetFilePathFromLicenseData(LicenseData licenseData) {
            Type[] argTypes = new Type[1];
            object[] argValues = new object[1];
            argTypes[0] = typeof(LicenseData);
            argValues[0] = licenseData;
            return ((string)(m_privateType.InvokeStatic("GetFilePathFromLicenseData", argTypes, argValues)));
        }
        
        [ShadowingAttribute("GroupLicenses@1")]
        public static GetLicensesResult GroupLicenses(IEnumerable<LicenseData> licenseList) {
            Type[] argTypes = new Type[1];
            object[] argValues = new object[1];
            // argTypes names the interface IEnumerable<LicenseData> to match the target parameter.
            // A list, array or query of LicenseData can be passed as the value, since binding uses
            // this declared type.
            argTypes[0] = typeof(IEnumerable<LicenseData>);
            argValues[0] = licenseList;
            return ((GetLicensesResult)(m_privateType.InvokeStatic("GroupLicenses", argTypes, argValues)));
        }
    }
}
