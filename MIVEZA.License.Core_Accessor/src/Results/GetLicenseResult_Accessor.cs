namespace MIVEZA.License.Core.Results
{
    using MIVEZA.License.Core.Data;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    using System;

    /// <summary>
    /// This type is used to test private and internal members of the MIVEZA.License.Core.Results.GetLicenseResult class.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Results.GetLicenseResult")]
    public class GetLicenseResult_Accessor : global::MIVEZA.License.Core.Results.Result_Accessor {
        
        /// <summary>
        /// This is use the internal object.
        /// </summary>
        protected static PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the GetLicenseResult_Accessor class.
        /// </summary>
        static GetLicenseResult_Accessor() {
            // The type is looked up by assembly display name and full type name, so renaming the
            // class or changing the assembly version breaks every accessor of this class at type
            // load.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Results.GetLicenseResult");
        }

        /// <summary>
        /// Initializes a new instance of the GetLicenseResult_Accessor class.
        /// </summary>
        /// <param name="b">Remote object</param>
        public GetLicenseResult_Accessor(PrivateObject b) : 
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
        public static GetLicenseResult_Accessor AttachShadow(object b) {
            return new GetLicenseResult_Accessor(new PrivateObject(b, m_privateType));
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("License")]
        public global::MIVEZA.License.Core.Data.LicenseData License {
            [ShadowingAttribute("get_License@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                // The value is cast directly with no shadow wrapping, because the property type is
                // used by its public type.
                return ((global::MIVEZA.License.Core.Data.LicenseData)(this.m_privateObject.Invoke("get_License", type, objArray)));
            }
            [ShadowingAttribute("set_License@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                type[0] = typeof(global::MIVEZA.License.Core.Data.LicenseData);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_License", type, objArray);
            }
        }
    }
}
