namespace MIVEZA.License.Core.Data {
    using System;
    
    
    /// <summary>
    ///Accessor for LicenseContainerSource
    ///</summary>
    [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("MIVEZA.License.Core.Data.LicenseContainerSource")]
    public class LicenseContainerSource_Accessor : Microsoft.VisualStudio.TestTools.UnitTesting.BaseShadow {
        
        /// <summary>
        /// Caches Metadata information for type ''MIVEZA.License.Core.Data.LicenseContainerSource_Accessor''.
        /// </summary>
        protected static Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the prxoy class  for ''MIVEZA.License.Core.Data.LicenseContainerSource_Accessor''.
        /// </summary>
        static LicenseContainerSource_Accessor() {
            // The type name must stay in step with the library's namespace. This string is not
            // checked at compile time.
            m_privateType = new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Data.LicenseContainerSource");
        }
        
        /// <summary>
        /// Initializes the proxy.
        /// </summary>
        /// <param name="target">
        /// The <see cref="Microsoft::VisualStudio::TestTools::UnitTesting::PrivateObject" qualify="global"/> that represents the private object accessed through this wrapper class.
        /// </param>
        public LicenseContainerSource_Accessor(Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject target) : 
                base(target) {
        }
        
        /// <summary>
        /// Creates a boxed default instance with an underlying value of zero, whichever named
        /// member that turns out to be.
        /// </summary>
        public LicenseContainerSource_Accessor() : 
                base(new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject(m_privateType.ReferencedType, (object[])null)) {
        }
        
        public static Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// Initialize the prox
        /// </summary>
        /// <param name="target">
        /// The <see cref="object"/> that represents the private object accessed through this wrapper class.
        /// </param>
        /// <remarks>
        /// Use this signature if <see cref="PrivateObject"/> is not available.
        /// </remarks>
        public static LicenseContainerSource_Accessor AttachShadow(object target) {
            return new LicenseContainerSource_Accessor(new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject(target, m_privateType));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("value__")]
        public int value__ {
            get {
                return ((int)(this.m_privateObject.GetField("value__")));
            }
            set {
                // The write goes to the boxed copy inside the PrivateObject only.
                this.m_privateObject.SetField("value__", value);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Local")]
        public static LicenseContainerSource Local {
            get {
                // Each call returns a fresh boxed value read through reflection, so compare the
                // results by value, not by reference.
                return ((LicenseContainerSource)(m_privateType.GetStaticField("Local")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("LocalAreaNetwork")]
        public static LicenseContainerSource LocalAreaNetwork {
            get {
                return ((LicenseContainerSource)(m_privateType.GetStaticField("LocalAreaNetwork")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Online")]
        public static LicenseContainerSource Online {
            get {
                return ((LicenseContainerSource)(m_privateType.GetStaticField("Online")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("File")]
        public static LicenseContainerSource File {
            get {
                return ((LicenseContainerSource)(m_privateType.GetStaticField("File")));
            }
        }
    }
}
