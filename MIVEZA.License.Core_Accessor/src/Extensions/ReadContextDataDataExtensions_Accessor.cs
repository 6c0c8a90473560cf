namespace MIVEZA.License.Core.Extensions
{
    using MIVEZA.License.Gateways.Data;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    
    
    /// <summary>Accessor for ReadContextDataDataExtensions Private Type</summary>
    [Shadowing("MIVEZA.License.Core.Extensions.ReadContextDataDataExtensions")]
    public class ReadContextDataDataExtensions_Accessor : BaseShadow
    {
        #region Static Constructor
        static ReadContextDataDataExtensions_Accessor()
        {
            // This type lives in the core assembly, but its parameter type comes from the Gateways
            // data namespace, so tests need both assemblies referenced.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Extensions.ReadContextDataDataExtensions");
        }
        #endregion
        #region Fields
        /// <summary>Accessor for  Private Static Field ReadContextDataDataExtensions</summary>
        protected static PrivateType m_privateType;
        #endregion
        #region Constructors
        /// <summary> 
        /// Initializes a new instance of the <see cref="ReadContextDataDataExtensions_Accessor"/> class for the specified shadowed instance.
        /// </summary>
        /// 
        /// <param name="target">The shadowed instance. This must be an instance of the shadowed type. </param>
        public ReadContextDataDataExtensions_Accessor(PrivateObject target) : 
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
        public static ReadContextDataDataExtensions_Accessor AttachShadow(object b)
        {
                return new ReadContextDataDataExtensions_Accessor(new PrivateObject(b, m_privateType));
        }
        /// <summary>Shadow Method int GetLicenseIdent(ReadContextDataData instance)</summary>
        [Shadowing("GetLicenseIdent@1")]
        public static int GetLicenseIdent(ReadContextDataData instance)
        {
            // Methods with the same name on the other extension classes are told apart by the
            // PrivateType they are called on, not by this parameter type alone.
            Type[] types = {typeof(ReadContextDataData)};
            object[] arguments = {instance};
            // The ident is unboxed directly to int, so the cast fails if the private method's
            // return type is ever widened.
            return ((int)(m_privateType.InvokeStatic("GetLicenseIdent", types, arguments)));
        }
    }
}
