namespace MIVEZA.License.Core.Results
{
    using VALVINOR.TechnologyGuarding.Interfaces;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    using System;

    /// <summary>
    /// This type is used to test private and internal members of the MIVEZA.License.Core.Results.LicenseDialogResult class.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Results.LicenseDialogResult")]
    public class LicenseDialogResult_Accessor : global::MIVEZA.License.Core.Results.Result_Accessor {
        
        /// <summary>
        /// This is use the internal object.
        /// </summary>
        protected static PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the LicenseDialogResult_Accessor class.
        /// </summary>
        static LicenseDialogResult_Accessor() {
            // The type is looked up by assembly display name and full type name, so renaming the
            // class or changing the assembly version breaks every accessor of this class at type
            // load.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Results.LicenseDialogResult");
        }

        /// <summary>
        /// Initializes a new instance of the LicenseDialogResult_Accessor class.
        /// </summary>
        /// <param name="b">Remote object</param>
        public LicenseDialogResult_Accessor(PrivateObject b) : 
                base(b) {
        }

        /// <summary>
        /// Gets the type represented by this shadow class.
        /// </summary>
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        /// <summary>
        /// This is shadowing the original types object and obtain a object from our accessor type.
        /// </summary>
        /// <param name="b">Remote object</param>
        /// <returns>A object from our accessor class</returns>
        public static LicenseDialogResult_Accessor AttachShadow(object b) {
            return new LicenseDialogResult_Accessor(new PrivateObject(b, m_privateType));
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("DialogResult")]
        public global::VALVINOR.TechnologyGuarding.Interfaces.LicenseDialogResult DialogResult {
            [ShadowingAttribute("get_DialogResult@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                // The enum value comes back boxed and is unboxed here; it must be the exact enum
                // type, or the cast throws.
                return ((global::VALVINOR.TechnologyGuarding.Interfaces.LicenseDialogResult)(this.m_privateObject.Invoke("get_DialogResult", type, objArray)));
            }
            [ShadowingAttribute("set_DialogResult@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                // The type named here is the interfaces enum, which shares its simple name with
                // the result class; the global qualification keeps the two apart.
                type[0] = typeof(global::VALVINOR.TechnologyGuarding.Interfaces.LicenseDialogResult);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_DialogResult", type, objArray);
            }
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("LicenseKey")]
        public string LicenseKey {
            [ShadowingAttribute("get_LicenseKey@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                return ((string)(this.m_privateObject.Invoke("get_LicenseKey", type, objArray)));
            }
            [ShadowingAttribute("set_LicenseKey@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                // A null key is passed through to the target setter unchanged.
                type[0] = typeof(string);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_LicenseKey", type, objArray);
            }
        }
    }
}
