namespace MIVEZA.License.Core.Extensions
{
    using CodeMeter;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    
    
    /// <summary>Accessor for CmEntryDataExtensions Private Type</summary>
    [Shadowing("MIVEZA.License.Core.Extensions.CmEntryDataExtensions")]
    public class CmEntryDataExtensions_Accessor : BaseShadow
    {
        #region Static Constructor
        static CmEntryDataExtensions_Accessor()
        {
            // Like its sibling accessors, this one wraps only a single static method, so the
            // instance parts of the class are never used.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Extensions.CmEntryDataExtensions");
        }
        #endregion
        #region Fields
        /// <summary>Accessor for  Private Static Field CmEntryDataExtensions</summary>
        protected static PrivateType m_privateType;
        #endregion
        #region Constructors
        /// <summary> 
        /// Initializes a new instance of the <see cref="CmEntryDataExtensions_Accessor"/> class for the specified shadowed instance.
        /// </summary>
        /// 
        /// <param name="target">The shadowed instance. This must be an instance of the shadowed type. </param>
        public CmEntryDataExtensions_Accessor(PrivateObject target) : 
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
        public static CmEntryDataExtensions_Accessor AttachShadow(object b)
        {
                return new CmEntryDataExtensions_Accessor(new PrivateObject(b, m_privateType));
        }
        /// <summary>Shadow Method bool IsColiInformation(CmEntryData instance)</summary>
        [Shadowing("IsColiInformation@1")]
        public static bool IsColiInformation(CmEntryData instance)
        {
            // The argument types are listed explicitly so that a null instance still selects this
            // overload instead of making the lookup ambiguous.
            Type[] types = {typeof(CmEntryData)};
            object[] arguments = {instance};
            return ((bool)(m_privateType.InvokeStatic("IsColiInformation", types, arguments)));
        }
    }
}
