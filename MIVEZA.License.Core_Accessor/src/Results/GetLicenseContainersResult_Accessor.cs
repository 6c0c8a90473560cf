namespace MIVEZA.License.Core.Results
{
    using MIVEZA.License.Core.Data;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This type is used to test private and internal members of the MIVEZA.License.Core.Results.GetLicenseContainersResult class.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Results.GetLicenseContainersResult")]
    public class GetLicenseContainersResult_Accessor : global::MIVEZA.License.Core.Results.Result_Accessor {
        
        /// <summary>
        /// This is use the internal object.
        /// </summary>
        protected static PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the GetLicenseContainersResult_Accessor class.
        /// </summary>
        static GetLicenseContainersResult_Accessor() {
            // The type is looked up by assembly display name and full type name, so renaming the
            // class or changing the assembly version breaks every accessor of this class at type
            // load.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Results.GetLicenseContainersResult");
        }

        /// <summary>
        /// Initializes a new instance of the GetLicenseContainersResult_Accessor class.
        /// </summary>
        /// <param name="b">Remote object</param>
        public GetLicenseContainersResult_Accessor(PrivateObject b) : 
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
        public static GetLicenseContainersResult_Accessor AttachShadow(object b) {
            return new GetLicenseContainersResult_Accessor(new PrivateObject(b, m_privateType));
        }

        /// <summary>
        /// Shadows the type's method
        /// <param name="otherResult">Shadow parameter</param>
        /// </summary>
        [ShadowingAttribute("AddResult@1")]
        public void AddResult(GetLicenseContainersResult otherResult) {
            object[] objArray = new object[1];
            Type[] type = new Type[1];
            // The argument is passed as is, not unwrapped from a shadow, so callers must pass the
            // real result object and not an accessor.
            type[0] = typeof(global::MIVEZA.License.Core.Results.GetLicenseContainersResult);
            objArray[0] = ((object)(otherResult));
            this.m_privateObject.Invoke("AddResult", type, objArray);
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("LicenseContainers")]
        public List<global::MIVEZA.License.Core.Data.LicenseContainer> LicenseContainers {
            [ShadowingAttribute("get_LicenseContainers@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                // The returned list is the target's own reference, so changes made to it through
                // this getter show up in the wrapped object.
                return ((System.Collections.Generic.List<global::MIVEZA.License.Core.Data.LicenseContainer>)(this.m_privateObject.Invoke("get_LicenseContainers", type, objArray)));
            }
            [ShadowingAttribute("set_LicenseContainers@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                // The type array has to name the closed generic list type, or the setter lookup
                // finds no match.
                type[0] = typeof(System.Collections.Generic.List<global::MIVEZA.License.Core.Data.LicenseContainer>);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_LicenseContainers", type, objArray);
            }
        }
    }
}
