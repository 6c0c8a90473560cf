/*
 * Gives tests reflective access to the license-setting parameter object, building on
 * GetLicenseParameters_Accessor for the members it inherits. A static PrivateType is built once
 * from the MIVEZA.License.Core assembly, and the members declared here use it or the PrivateObject
 * passed up to the base constructor. Instance properties reach the target through Invoke calls on
 * the get_ and set_ methods. DefaultParameters reads and writes a static field of the target type
 * directly.
 */
namespace MIVEZA.License.Core.HelpClasses {
    using System;
    using System.IO;
    
    
    /// <summary>
    ///Accessor for SetLicenseParameters
    ///</summary>
    [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("MIVEZA.License.Core.HelpClasses.SetLicenseParameters")]
    public class SetLicenseParameters_Accessor : GetLicenseParameters_Accessor {
        
        /// <summary>
        /// Caches Metadata information for type ''MIVEZA.License.Core.HelpClasses.SetLicenseParameters_Accessor''.
        /// </summary>
        protected static Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the prxoy class  for ''MIVEZA.License.Core.HelpClasses.SetLicenseParameters_Accessor''.
        /// </summary>
        static SetLicenseParameters_Accessor() {
            // Loads the type MIVEZA.License.Core.SetLicenseParameters; failure to load it surfaces
            // as TypeInitializationException on first use of this class.
            m_privateType = new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.SetLicenseParameters");
        }
        
        /// <summary>
        /// Initializes the proxy.
        /// </summary>
        /// <param name="target">
        /// The <see cref="Microsoft::VisualStudio::TestTools::UnitTesting::PrivateObject" qualify="global"/> that represents the private object accessed through this wrapper class.
        /// </param>
        public SetLicenseParameters_Accessor(Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject target) : 
                base(target) {
        }
        
        /// <summary>
        /// Returns this class's own PrivateType, so callers using
        /// SetLicenseParameters_Accessor.ShadowedType get the set-parameters type.
        /// </summary>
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
        public static SetLicenseParameters_Accessor AttachShadow(object target) {
            // The PrivateObject is tied to this class's PrivateType and then passed to the
            // GetLicenseParameters_Accessor constructor, which receives the wrapped target.
            return new SetLicenseParameters_Accessor(new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject(target, m_privateType));
        }
        
        /// <summary>
        /// Because FileInfo is also the property name, the code uses the full System.IO.FileInfo
        /// type name; a null value is forwarded with its type given.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("FileInfo")]
        public System.IO.FileInfo FileInfo {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_FileInfo@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] arguments = new object[0];
                return ((System.IO.FileInfo)(this.m_privateObject.Invoke("get_FileInfo", argumentTypes, arguments)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_FileInfo@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(System.IO.FileInfo);
                arguments[0] = value;
                this.m_privateObject.Invoke("set_FileInfo", argumentTypes, arguments);
            }
        }
        
        /// <summary>
        /// The array is passed and returned exactly as the target handles it; null or an empty
        /// array is forwarded unchanged, and typeof(string[]) keeps a null argument resolvable.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("TicketIdentList")]
        public string[] TicketIdentList {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_TicketIdentList@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] arguments = new object[0];
                return ((string[])(this.m_privateObject.Invoke("get_TicketIdentList", argumentTypes, arguments)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_TicketIdentList@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(string[]);
                arguments[0] = value;
                this.m_privateObject.Invoke("set_TicketIdentList", argumentTypes, arguments);
            }
        }
        
        /// <summary>
        /// A static field of the target type, so a value assigned here stays visible to all later
        /// code in the same process; a test that changes it should restore the previous value.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("DefaultParameters")]
        public static SetLicenseParameters DefaultParameters {
            get {
                return ((SetLicenseParameters)(m_privateType.GetStaticField("DefaultParameters")));
            }
            // Writes the field through reflection, so any logic the target might run for a
            // property assignment is bypassed.
            set {
                m_privateType.SetStaticField("DefaultParameters", value);
            }
        }
    }
}
