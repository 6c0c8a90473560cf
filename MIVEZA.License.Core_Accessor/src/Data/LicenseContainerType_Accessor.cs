namespace MIVEZA.License.Core.Data {
    using System;
    
    
    /// <summary>
    ///Accessor for LicenseContainerType
    ///</summary>
    [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("MIVEZA.License.Core.Data.LicenseContainerType")]
    public class LicenseContainerType_Accessor : Microsoft.VisualStudio.TestTools.UnitTesting.BaseShadow {
        
        /// <summary>
        /// Caches Metadata information for type ''MIVEZA.License.Core.Data.LicenseContainerType_Accessor''.
        /// </summary>
        protected static Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the prxoy class  for ''MIVEZA.License.Core.Data.LicenseContainerType_Accessor''.
        /// </summary>
        static LicenseContainerType_Accessor() {
            // Enum members are read by reflection against the same assembly name that the other
            // accessors use, so all of them must change together.
            m_privateType = new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Data.LicenseContainerType");
        }
        
        /// <summary>
        /// Initializes the proxy.
        /// </summary>
        /// <param name="target">
        /// The <see cref="Microsoft::VisualStudio::TestTools::UnitTesting::PrivateObject" qualify="global"/> that represents the private object accessed through this wrapper class.
        /// </param>
        public LicenseContainerType_Accessor(Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject target) : 
                base(target) {
        }
        
        /// <summary>
        /// Passing a null argument array selects the parameterless constructor. For an enum this
        /// produces its zero value.
        /// </summary>
        public LicenseContainerType_Accessor() : 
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
        public static LicenseContainerType_Accessor AttachShadow(object target) {
            return new LicenseContainerType_Accessor(new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject(target, m_privateType));
        }
        
        /// <summary>
        /// value__ is the compiler-defined backing field of every enum and holds its underlying
        /// integer.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("value__")]
        public int value__ {
            get {
                return ((int)(this.m_privateObject.GetField("value__")));
            }
            set {
                // Because the target is boxed, a write changes only the copy held by the
                // PrivateObject and not the caller's variable.
                this.m_privateObject.SetField("value__", value);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Unknown")]
        public static LicenseContainerType Unknown {
            get {
                // Reading by name means a renamed or removed enum member surfaces as a reflection
                // error during the test run.
                return ((LicenseContainerType)(m_privateType.GetStaticField("Unknown")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Stick")]
        public static LicenseContainerType Stick {
            get {
                return ((LicenseContainerType)(m_privateType.GetStaticField("Stick")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("SoftwareLicenseContainer")]
        public static LicenseContainerType SoftwareLicenseContainer {
            get {
                return ((LicenseContainerType)(m_privateType.GetStaticField("SoftwareLicenseContainer")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("All")]
        public static LicenseContainerType All {
            get {
                return ((LicenseContainerType)(m_privateType.GetStaticField("All")));
            }
        }
    }
}
