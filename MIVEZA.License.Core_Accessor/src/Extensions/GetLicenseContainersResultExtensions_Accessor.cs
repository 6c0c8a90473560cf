namespace MIVEZA.License.Core.Extensions
{
    using MIVEZA.License.Core.Data;
    using MIVEZA.License.Core.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    
    
    /// <summary>Accessor for GetLicenseContainersResultExtensions Private Type</summary>
    [Shadowing("MIVEZA.License.Core.Extensions.GetLicenseContainersResultExtensions")]
    public class GetLicenseContainersResultExtensions_Accessor : BaseShadow
    {
        #region Static Constructor
        static GetLicenseContainersResultExtensions_Accessor()
        {
            // The static extension class is resolved by its full assembly name, just like the
            // other accessors, so it depends on the same assembly identity.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Extensions.GetLicenseContainersResultExtensions");
        }
        #endregion
        #region Fields
        /// <summary>Accessor for  Private Static Field GetLicenseContainersResultExtensions</summary>
        protected static PrivateType m_privateType;
        #endregion
        #region Constructors
        /// <summary> 
        /// Initializes a new instance of the <see cref="GetLicenseContainersResultExtensions_Accessor"/> class for the specified shadowed instance.
        /// </summary>
        /// 
        /// <param name="target">The shadowed instance. This must be an instance of the shadowed type. </param>
        public GetLicenseContainersResultExtensions_Accessor(PrivateObject target) : 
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
        public static GetLicenseContainersResultExtensions_Accessor AttachShadow(object b)
        {
                return new GetLicenseContainersResultExtensions_Accessor(new PrivateObject(b, m_privateType));
        }
        #region Shadow Methods
        /// <summary>Shadow Method void RemoveInvalidLicenseContainers(GetLicenseContainersResult instance, LicenseContainerType containerType)</summary>
        [Shadowing("RemoveInvalidLicenseContainers@2")]
        public static void RemoveInvalidLicenseContainers(GetLicenseContainersResult instance, LicenseContainerType containerType)
        {
            // The declared types must match the extension method's signature exactly, with the
            // result as the first parameter and the container type as the second.
            Type[] types = { typeof(GetLicenseContainersResult), typeof(LicenseContainerType)};
            object[] arguments = { instance, containerType};
            // The method returns nothing, so the test sees its effect only through changes made to
            // the passed-in result object.
            m_privateType.InvokeStatic("RemoveInvalidLicenseContainers", types, arguments);
        }
        #endregion
    }
}
