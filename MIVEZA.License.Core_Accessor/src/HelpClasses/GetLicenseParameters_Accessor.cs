/*
 * Gives tests reflective access to GetLicenseParameters. Four instance properties carry a firm
 * code, a license server and two flags, and DefaultParameters is a static field. The instance
 * properties forward get_ and set_ calls to a wrapped object, so they need an accessor built from
 * a real instance. DefaultParameters is read and written directly on the resolved type, without
 * any instance. Writing DefaultParameters changes a value shared by all code in the process that
 * reads that field, so a test that sets it should restore the previous value afterwards.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using MIVEZA.License.Core.Communication;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    
    
    [ShadowingAttribute("MIVEZA.License.Core.HelpClasses.GetLicenseParameters")]
    public class GetLicenseParameters_Accessor : BaseShadow {
        
        /// <summary>
        /// Set by the static constructor and used by AttachShadow and by the DefaultParameters
        /// accessors.
        /// </summary>
        protected static PrivateType m_privateType;
        
        static GetLicenseParameters_Accessor() {
            // Resolved when the class is first touched. The assembly name string must match the
            // built core assembly exactly, or every member here becomes unusable.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.HelpClasses.GetLicenseParameters");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="This is a shadow class constructor.")]
        public GetLicenseParameters_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// Binds lookups to the shadowed type. The object passed must really be a
        /// GetLicenseParameters for the property calls to resolve.
        /// </summary>
        public static GetLicenseParameters_Accessor AttachShadow(Object b) {
            return new GetLicenseParameters_Accessor(new PrivateObject(b, m_privateType));
        }
        
        [ShadowingAttribute("FirmCode")]
        public uint FirmCode {
            [ShadowingAttribute("get_FirmCode@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                return ((uint)(this.m_privateObject.Invoke("get_FirmCode", argTypes, argValues)));
            }
            [ShadowingAttribute("set_FirmCode@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                // FirmCode crosses as uint. The getter's unboxing cast likewise needs the target
                // to return exactly uint.
                argTypes[0] = typeof(uint);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_FirmCode", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("GroupLicenses")]
        public bool GroupLicenses {
            [ShadowingAttribute("get_GroupLicenses@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                // Unboxes the flag. The value only reflects the wrapped instance, not
                // DefaultParameters, unless the two refer to the same object.
                return ((bool)(this.m_privateObject.Invoke("get_GroupLicenses", argTypes, argValues)));
            }
            [ShadowingAttribute("set_GroupLicenses@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                argTypes[0] = typeof(bool);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_GroupLicenses", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("LicenseServer")]
        public LicenseServer LicenseServer {
            [ShadowingAttribute("get_LicenseServer@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                return ((LicenseServer)(this.m_privateObject.Invoke("get_LicenseServer", argTypes, argValues)));
            }
            [ShadowingAttribute("set_LicenseServer@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                // The declared type LicenseServer comes from the Communication namespace imported
                // above. It must be that same type for the setter to bind.
                argTypes[0] = typeof(LicenseServer);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_LicenseServer", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("ReturnPredefinedBrLicenses")]
        public bool ReturnPredefinedBrLicenses {
            [ShadowingAttribute("get_ReturnPredefinedBrLicenses@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                return ((bool)(this.m_privateObject.Invoke("get_ReturnPredefinedBrLicenses", argTypes, argValues)));
            }
            [ShadowingAttribute("set_ReturnPredefinedBrLicenses@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                argTypes[0] = typeof(bool);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_ReturnPredefinedBrLicenses", argTypes, argValues);
            }
        }
        
        /// <summary>
        /// Unlike the properties above, this reaches a field, not accessor methods. It works
        /// without a wrapped instance and skips any logic a property on the target would run.
        /// </summary>
        [ShadowingAttribute("DefaultParameters")]
        public static GetLicenseParameters DefaultParameters {
            get {
                // GetStaticField looks the field up by name. Renaming it, or turning it into a
                // property, makes this fail at run time.
                return ((GetLicenseParameters)(m_privateType.GetStaticField("DefaultParameters")));
            }
            set {
                m_privateType.SetStaticField("DefaultParameters", value);
            }
        }
    }
}
