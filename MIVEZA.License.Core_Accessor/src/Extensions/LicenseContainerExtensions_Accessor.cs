namespace MIVEZA.License.Core.Extensions
{
    using MIVEZA.License.Core.Data;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    
    
    /// <summary>Accessor for LicenseContainerExtensions Private Type</summary>
    [Shadowing("MIVEZA.License.Core.Extensions.LicenseContainerExtensions")]
    public class LicenseContainerExtensions_Accessor : BaseShadow
    {
        #region Static Constructor
        static LicenseContainerExtensions_Accessor()
        {
            // Each of these accessors keeps its own PrivateType bound to one static extension
            // class of the core assembly.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Extensions.LicenseContainerExtensions");
        }
        #endregion
        #region Fields
        /// <summary>Accessor for  Private Static Field LicenseContainerExtensions</summary>
        protected static PrivateType m_privateType;
        #endregion
        #region Constructors
        /// <summary> 
        /// Initializes a new instance of the <see cref="LicenseContainerExtensions_Accessor"/> class for the specified shadowed instance.
        /// </summary>
        /// 
        /// <param name="target">The shadowed instance. This must be an instance of the shadowed type. </param>
        public LicenseContainerExtensions_Accessor(PrivateObject target) : 
                base(target)
        {
        }
        #endregion
        #region Properties

        /// <summary>Gets the Type for Shadow Static Methods and Fields</summary>
        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }
        #endregion
        /// <summary>Attaches a shadow for the target object</summary>
        public static LicenseContainerExtensions_Accessor AttachShadow(object b)
        {
                return new LicenseContainerExtensions_Accessor(new PrivateObject(b, m_privateType));
        }
        #region Shadow Methods
        /// <summary>Shadow Method string GetSerialNumberAsString(LicenseContainer instance)</summary>
        [Shadowing("GetSerialNumberAsString@1")]
        public static string GetSerialNumberAsString(LicenseContainer instance)
        {
            // The container is passed as the first argument because it is the "this" parameter of
            // the extension method being called.
            Type[] types = {typeof(LicenseContainer)};
            object[] arguments = {instance};
            // The string result is cast directly, so a null from the private method comes back to
            // the test unchanged as null.
            return ((string)(m_privateType.InvokeStatic("GetSerialNumberAsString", types, arguments)));
        }
        /// <summary>Shadow Method bool IsSoftwareLicenseContainer(LicenseContainer instance)</summary>
        [Shadowing("IsSoftwareLicenseContainer@1")]
        public static bool IsSoftwareLicenseContainer(LicenseContainer instance)
        {
            Type[] types = {typeof(LicenseContainer)};
            object[] arguments = {instance};
            // A null result here would cause the cast to bool to throw, and that exception would
            // reach the test instead of a false value.
            return ((bool)(m_privateType.InvokeStatic("IsSoftwareLicenseContainer", types, arguments)));
        }
        /// <summary>Shadow Method bool CanBlink(LicenseContainer instance)</summary>
        [Shadowing("CanBlink@1")]
        public static bool CanBlink(LicenseContainer instance)
        {
            Type[] types = {typeof(LicenseContainer)};
            object[] arguments = {instance};
            // Calls go through reflection, so an exception thrown inside the method comes back
            // wrapped in reflection's own exception and not as the original type.
            return ((bool)(m_privateType.InvokeStatic("CanBlink", types, arguments)));
        }
        #endregion
    }
}
