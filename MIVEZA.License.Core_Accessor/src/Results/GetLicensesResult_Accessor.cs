namespace MIVEZA.License.Core.Results
{
    using MIVEZA.License.Core.Data;
    using VALVINOR.TechnologyGuarding.Interfaces;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This type is used to test private and internal members of the MIVEZA.License.Core.Results.GetLicensesResult class.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Results.GetLicensesResult")]
    public class GetLicensesResult_Accessor : global::MIVEZA.License.Core.Results.Result_Accessor {
        
        /// <summary>
        /// This is use the internal object.
        /// </summary>
        protected static PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the GetLicensesResult_Accessor class.
        /// </summary>
        static GetLicensesResult_Accessor() {
            // The type is looked up by assembly display name and full type name, so renaming the
            // class or changing the assembly version breaks every accessor of this class at type
            // load.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Results.GetLicensesResult");
        }

        /// <summary>
        /// Initializes a new instance of the GetLicensesResult_Accessor class.
        /// </summary>
        /// <param name="b">Remote object</param>
        public GetLicensesResult_Accessor(PrivateObject b) : 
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
        public static GetLicensesResult_Accessor AttachShadow(object b) {
            return new GetLicensesResult_Accessor(new PrivateObject(b, m_privateType));
        }

        /// <summary>
        /// Gets shadows the type's property
        /// </summary>
        [ShadowingAttribute("VALVINOR.TechnologyGuarding.Interfaces.Results.IGetLicensesResult.Licenses")]
        public List<global::VALVINOR.TechnologyGuarding.Interfaces.ILicenseData> _Licenses {
            // This reaches the explicit interface implementation, whose member name carries the
            // full interface prefix; the leading underscore keeps it apart from the Licenses
            // property below.
            [ShadowingAttribute("VALVINOR.TechnologyGuarding.Interfaces.Results.IGetLicensesResult.get_Licenses@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                // The method name must include the whole interface path, because explicit
                // implementations are private members under that qualified name.
                return ((System.Collections.Generic.List<global::VALVINOR.TechnologyGuarding.Interfaces.ILicenseData>)(this.m_privateObject.Invoke("VALVINOR.TechnologyGuarding.Interfaces.Results.IGetLicensesResult.get_Licenses", type, objArray)));
            }
        }

        /// <summary>
        /// Shadows the type's method
        /// <param name="otherResult">Shadow parameter</param>
        /// </summary>
        [ShadowingAttribute("AddResult@1")]
        public void AddResult(GetLicensesResult otherResult) {
            object[] objArray = new object[1];
            Type[] type = new Type[1];
            // The argument is passed as is, not unwrapped from a shadow, so callers must pass the
            // real result object and not an accessor.
            type[0] = typeof(global::MIVEZA.License.Core.Results.GetLicensesResult);
            objArray[0] = ((object)(otherResult));
            this.m_privateObject.Invoke("AddResult", type, objArray);
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("Licenses")]
        public List<global::MIVEZA.License.Core.Data.LicenseData> Licenses {
            [ShadowingAttribute("get_Licenses@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                return ((System.Collections.Generic.List<global::MIVEZA.License.Core.Data.LicenseData>)(this.m_privateObject.Invoke("get_Licenses", type, objArray)));
            }
            [ShadowingAttribute("set_Licenses@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                // Licenses and PendingLicenses are separate members; setting one does not touch
                // the other through this accessor.
                type[0] = typeof(System.Collections.Generic.List<global::MIVEZA.License.Core.Data.LicenseData>);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_Licenses", type, objArray);
            }
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("PendingLicenses")]
        public List<global::MIVEZA.License.Core.Data.LicenseData> PendingLicenses {
            [ShadowingAttribute("get_PendingLicenses@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                return ((System.Collections.Generic.List<global::MIVEZA.License.Core.Data.LicenseData>)(this.m_privateObject.Invoke("get_PendingLicenses", type, objArray)));
            }
            [ShadowingAttribute("set_PendingLicenses@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                type[0] = typeof(System.Collections.Generic.List<global::MIVEZA.License.Core.Data.LicenseData>);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_PendingLicenses", type, objArray);
            }
        }
    }
}
