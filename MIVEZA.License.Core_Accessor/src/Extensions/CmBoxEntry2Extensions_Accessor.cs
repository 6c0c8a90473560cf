namespace MIVEZA.License.Core.Extensions
{
    using CodeMeter;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    
    
    /// <summary>Accessor for CmBoxEntry2Extensions Private Type</summary>
    [Shadowing("MIVEZA.License.Core.Extensions.CmBoxEntry2Extensions")]
    public class CmBoxEntry2Extensions_Accessor : BaseShadow
    {
        #region Static Constructor
        static CmBoxEntry2Extensions_Accessor()
        {
            // The CodeMeter types in this signature must be the same CodeMeter assembly the core
            // was built against, or the method will not resolve.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Extensions.CmBoxEntry2Extensions");
        }
        #endregion
        #region Fields
        /// <summary>Accessor for  Private Static Field CmBoxEntry2Extensions</summary>
        protected static PrivateType m_privateType;
        #endregion
        #region Constructors
        /// <summary> 
        /// Initializes a new instance of the <see cref="CmBoxEntry2Extensions_Accessor"/> class for the specified shadowed instance.
        /// </summary>
        /// 
        /// <param name="target">The shadowed instance. This must be an instance of the shadowed type. </param>
        public CmBoxEntry2Extensions_Accessor(PrivateObject target) : 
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
        public static CmBoxEntry2Extensions_Accessor AttachShadow(object b)
        {
                return new CmBoxEntry2Extensions_Accessor(new PrivateObject(b, m_privateType));
        }
        /// <summary>Shadow Method int GetLicenseIdent(CmBoxEntry2 instance)</summary>
        [Shadowing("GetLicenseIdent@1")]
        public static int GetLicenseIdent(CmBoxEntry2 instance)
        {
            // CmBoxEntry2 has to match the exact parameter type, because reflection does not look
            // for conversions when it picks an overload.
            Type[] types = {typeof(CmBoxEntry2)};
            object[] arguments = {instance};
            return ((int)(m_privateType.InvokeStatic("GetLicenseIdent", types, arguments)));
        }
    }
}
