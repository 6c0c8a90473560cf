namespace MIVEZA.License.Core.Data {
    using System;
    
    
    /// <summary>
    ///Accessor for LicenseContainerBlinkColor
    ///</summary>
    [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("MIVEZA.License.Core.Data.LicenseContainerBlinkColor")]
    public class LicenseContainerBlinkColor_Accessor : Microsoft.VisualStudio.TestTools.UnitTesting.BaseShadow {
        
        /// <summary>
        /// Caches Metadata information for type ''MIVEZA.License.Core.Data.LicenseContainerBlinkColor_Accessor''.
        /// </summary>
        protected static Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the prxoy class  for ''MIVEZA.License.Core.Data.LicenseContainerBlinkColor_Accessor''.
        /// </summary>
        static LicenseContainerBlinkColor_Accessor() {
            // The type is resolved once per AppDomain, when the static constructor runs.
            m_privateType = new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Data.LicenseContainerBlinkColor");
        }
        
        /// <summary>
        /// Initializes the proxy.
        /// </summary>
        /// <param name="target">
        /// The <see cref="Microsoft::VisualStudio::TestTools::UnitTesting::PrivateObject" qualify="global"/> that represents the private object accessed through this wrapper class.
        /// </param>
        public LicenseContainerBlinkColor_Accessor(Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject target) : 
                base(target) {
        }
        
        /// <summary>
        /// The null argument array selects the default constructor, which gives a zero-valued enum.
        /// </summary>
        public LicenseContainerBlinkColor_Accessor() : 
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
        public static LicenseContainerBlinkColor_Accessor AttachShadow(object target) {
            return new LicenseContainerBlinkColor_Accessor(new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject(target, m_privateType));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("value__")]
        public int value__ {
            get {
                return ((int)(this.m_privateObject.GetField("value__")));
            }
            set {
                // Setting value__ here cannot be observed through the caller's original enum
                // variable.
                this.m_privateObject.SetField("value__", value);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("None")]
        public static LicenseContainerBlinkColor None {
            get {
                // Static enum constants are read by member name, so a rename in the library breaks
                // this accessor at run time.
                return ((LicenseContainerBlinkColor)(m_privateType.GetStaticField("None")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Green")]
        public static LicenseContainerBlinkColor Green {
            get {
                return ((LicenseContainerBlinkColor)(m_privateType.GetStaticField("Green")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Red")]
        public static LicenseContainerBlinkColor Red {
            get {
                return ((LicenseContainerBlinkColor)(m_privateType.GetStaticField("Red")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Switch")]
        public static LicenseContainerBlinkColor Switch {
            get {
                // This is fetched by name in the same way as the other colours. Callers must cast
                // it to the enum type it belongs to.
                return ((LicenseContainerBlinkColor)(m_privateType.GetStaticField("Switch")));
            }
        }
    }
}
