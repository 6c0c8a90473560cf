/*
 * Lets tests call the static validation routines of LicenseDataValidator through InvokeStatic,
 * with no instance needed. ValidateLicenseCollection takes a BlockingCollection of LicenseData and
 * three switches and returns a list of exceptions. The other three methods take a
 * BlockingCollection<Exception> plus a sequence of licenses and return nothing. A test therefore
 * checks their outcome by inspecting errorList after the call.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using MIVEZA.License.Core.Data;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    
    
    [ShadowingAttribute("MIVEZA.License.Core.HelpClasses.LicenseDataValidator")]
    public class LicenseDataValidator_Accessor : BaseShadow {
        
        /// <summary>
        /// Resolved once by the static constructor. Every method here is static and calls through
        /// it.
        /// </summary>
        protected static PrivateType m_privateType;
        
        static LicenseDataValidator_Accessor() {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.HelpClasses.LicenseDataValidator");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="This is a shadow class constructor.")]
        public LicenseDataValidator_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        public static LicenseDataValidator_Accessor AttachShadow(Object b) {
            return new LicenseDataValidator_Accessor(new PrivateObject(b, m_privateType));
        }
        
        /// <summary>
        /// The three switches are [Optional], so an omitted one arrives as false. All four values
        /// are always forwarded, which means the target receives false rather than any default it
        /// declares itself.
        /// </summary>
        [ShadowingAttribute("ValidateLicenseCollection@4")]
        public static List<Exception> ValidateLicenseCollection(BlockingCollection<LicenseData> licenseDatas, [Optional] bool validateMissingFirmCode, [Optional] bool validateMissingUrl, [Optional] bool validateDoubledOrdnernumber) {
            // The argTypes order must follow the target's parameter order exactly: the collection
            // first, then the three booleans in the order shown.
            Type[] argTypes = new Type[4];
            object[] argValues = new object[4];
            argTypes[0] = typeof(BlockingCollection<LicenseData>);
            argTypes[1] = typeof(bool);
            argTypes[2] = typeof(bool);
            argTypes[3] = typeof(bool);
            argValues[0] = licenseDatas;
            argValues[1] = validateMissingFirmCode;
            argValues[2] = validateMissingUrl;
            argValues[3] = validateDoubledOrdnernumber;
            // The cast needs the target to return a List<Exception> or a subclass of it. The list
            // is whatever object the target built.
            return ((List<Exception>)(m_privateType.InvokeStatic("ValidateLicenseCollection", argTypes, argValues)));
        }
        
        [ShadowingAttribute("ValidateLicenseCollectionFirmCode@2")]
        public static void ValidateLicenseCollectionFirmCode(BlockingCollection<Exception> errorList, IEnumerable<LicenseData> allLicenses) {
            Type[] argTypes = new Type[2];
            object[] argValues = new object[2];
            argTypes[0] = typeof(BlockingCollection<Exception>);
            argTypes[1] = typeof(IEnumerable<LicenseData>);
            argValues[0] = errorList;
            argValues[1] = allLicenses;
            m_privateType.InvokeStatic("ValidateLicenseCollectionFirmCode", argTypes, argValues);
        }
        
        [ShadowingAttribute("ValidateLicenseCollectionForUniqueOrderNumbers@2")]
        public static void ValidateLicenseCollectionForUniqueOrderNumbers(BlockingCollection<Exception> errorList, IEnumerable<LicenseData> allLicenses) {
            Type[] argTypes = new Type[2];
            object[] argValues = new object[2];
            argTypes[0] = typeof(BlockingCollection<Exception>);
            argTypes[1] = typeof(IEnumerable<LicenseData>);
            argValues[0] = errorList;
            argValues[1] = allLicenses;
            m_privateType.InvokeStatic("ValidateLicenseCollectionForUniqueOrderNumbers", argTypes, argValues);
        }
        
        [ShadowingAttribute("ValidateLicenseCollectionUrl@2")]
        public static void ValidateLicenseCollectionUrl(BlockingCollection<Exception> errorList, IEnumerable<LicenseData> allLicenses) {
            Type[] argTypes = new Type[2];
            object[] argValues = new object[2];
            argTypes[0] = typeof(BlockingCollection<Exception>);
            argTypes[1] = typeof(IEnumerable<LicenseData>);
            argValues[0] = errorList;
            argValues[1] = allLicenses;
            m_privateType.InvokeStatic("ValidateLicenseCollectionUrl", argTypes, argValues);
        }
    }
}
