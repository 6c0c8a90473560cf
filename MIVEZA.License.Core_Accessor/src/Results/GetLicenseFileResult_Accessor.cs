namespace MIVEZA.License.Core.Results
{
    using MIVEZA.License.Core.Data;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    using System;

    /// <summary>
    /// This type is used to test private and internal members of the MIVEZA.License.Core.Results.GetLicenseFileResult class.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Results.GetLicenseFileResult")]
    public class GetLicenseFileResult_Accessor : global::MIVEZA.License.Core.Results.Result_Accessor {
        
        /// <summary>
        /// This is use the internal object.
        /// </summary>
        protected static PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the GetLicenseFileResult_Accessor class.
        /// </summary>
        static GetLicenseFileResult_Accessor() {
            // The type is looked up by assembly display name and full type name, so renaming the
            // class or changing the assembly version breaks every accessor of this class at type
            // load.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Results.GetLicenseFileResult");
        }

        /// <summary>
        /// Initializes a new instance of the GetLicenseFileResult_Accessor class.
        /// </summary>
        /// <param name="b">Remote object</param>
        public GetLicenseFileResult_Accessor(PrivateObject b) : 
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
        public static GetLicenseFileResult_Accessor AttachShadow(object b) {
            return new GetLicenseFileResult_Accessor(new PrivateObject(b, m_privateType));
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("LicenseFile")]
        public global::MIVEZA.License.Core.Data.LicenseFile_Accessor LicenseFile {
            [ShadowingAttribute("get_LicenseFile@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                object returnValue = this.m_privateObject.Invoke("get_LicenseFile", type, objArray);
                // A null value stays null; anything else gets wrapped in a new accessor on each
                // read, so two reads give two different wrapper objects.
                return ((global::MIVEZA.License.Core.Data.LicenseFile_Accessor)(returnValue == null ? null : global::MIVEZA.License.Core.Data.LicenseFile_Accessor.AttachShadow(returnValue)));
            }
            [ShadowingAttribute("set_LicenseFile@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                // The lookup uses the real LicenseFile type, not the accessor type, because the
                // target's setter takes the real type.
                type[0] = typeof(global::MIVEZA.License.Core.Data.LicenseFile);
                // An accessor passed in gets unwrapped to its Target so the setter receives the
                // real object; plain objects and null go through unchanged.
                objArray[0] = ((value == null) ? null : ((value is Microsoft.VisualStudio.TestTools.UnitTesting.BaseShadow) ? ((object)(((Microsoft.VisualStudio.TestTools.UnitTesting.BaseShadow)(value)).Target)) : ((object)(value))));
                this.m_privateObject.Invoke("set_LicenseFile", type, objArray);
            }
        }
    }
}
