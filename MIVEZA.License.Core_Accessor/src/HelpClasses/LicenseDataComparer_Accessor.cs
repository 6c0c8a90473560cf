/*
 * Exposes LicenseDataComparer to tests. It has three static helpers that compare two LicenseData
 * values or compute a hash for one, plus the IEqualityComparer<LicenseData> pair Equals and
 * GetHashCode. The static helpers call InvokeStatic on the resolved type. Equals and GetHashCode
 * go through the wrapped instance, so they work only on an accessor built from a real comparer.
 * Because the accessor itself implements IEqualityComparer<LicenseData>, it can be handed to
 * collections or LINQ operators that take a comparer, and each comparison they make is routed to
 * the target.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using MIVEZA.License.Core.Data;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Collections.Generic;
    
    
    [ShadowingAttribute("MIVEZA.License.Core.HelpClasses.LicenseDataComparer")]
    public class LicenseDataComparer_Accessor : BaseShadow, IEqualityComparer<LicenseData> {
        
        protected static PrivateType m_privateType;
        
        static LicenseDataComparer_Accessor() {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.HelpClasses.LicenseDataComparer");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="This is a shadow class constructor.")]
        public LicenseDataComparer_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// Needed before Equals or GetHashCode can be used, since those two are the only members
        /// here that read m_privateObject.
        /// </summary>
        public static LicenseDataComparer_Accessor AttachShadow(Object b) {
            return new LicenseDataComparer_Accessor(new PrivateObject(b, m_privateType));
        }
        
        /// <summary>
        /// Static, so it can be called without an instance. Both arguments are forwarded as given,
        /// including null, and the target decides how to treat them.
        /// </summary>
        [ShadowingAttribute("Compare@2")]
        public static bool Compare(LicenseData first, LicenseData second) {
            Type[] argTypes = new Type[2];
            object[] argValues = new object[2];
            argTypes[0] = typeof(LicenseData);
            argTypes[1] = typeof(LicenseData);
            argValues[0] = first;
            argValues[1] = second;
            return ((bool)(m_privateType.InvokeStatic("Compare", argTypes, argValues)));
        }
        
        [ShadowingAttribute("GetHashCodeForCompare@1")]
        public static int GetHashCodeForCompare(LicenseData obj) {
            Type[] argTypes = new Type[1];
            object[] argValues = new object[1];
            argTypes[0] = typeof(LicenseData);
            argValues[0] = obj;
            return ((int)(m_privateType.InvokeStatic("GetHashCodeForCompare", argTypes, argValues)));
        }
        
        /// <summary>
        /// Two LicenseData entries in argTypes make reflection pick this overload. Without them, it
        /// could pick the single-argument object.Equals that every type inherits.
        /// </summary>
        [ShadowingAttribute("Equals@2")]
        public bool Equals(LicenseData x, LicenseData y) {
            Type[] argTypes = new Type[2];
            object[] argValues = new object[2];
            argTypes[0] = typeof(LicenseData);
            argTypes[1] = typeof(LicenseData);
            argValues[0] = x;
            argValues[1] = y;
            return ((bool)(this.m_privateObject.Invoke("Equals", argTypes, argValues)));
        }
        
        [ShadowingAttribute("GetHashCode@1")]
        public int GetHashCode(LicenseData obj) {
            Type[] argTypes = new Type[1];
            object[] argValues = new object[1];
            argTypes[0] = typeof(LicenseData);
            argValues[0] = obj;
            return ((int)(this.m_privateObject.Invoke("GetHashCode", argTypes, argValues)));
        }
        
        /// <summary>
        /// Forwarded the same way as Compare, with the same (LicenseData, LicenseData) signature,
        /// but to a separately named target method.
        /// </summary>
        [ShadowingAttribute("CompareLicenseDataProperties@2")]
        public static bool CompareLicenseDataProperties(LicenseData first, LicenseData second) {
            Type[] argTypes = new Type[2];
            object[] argValues = new object[2];
            argTypes[0] = typeof(LicenseData);
            argTypes[1] = typeof(LicenseData);
            argValues[0] = first;
            argValues[1] = second;
            return ((bool)(m_privateType.InvokeStatic("CompareLicenseDataProperties", argTypes, argValues)));
        }
    }
}
