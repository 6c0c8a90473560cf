/*
 * Wraps PviConnectionWrapper instances from the MIVEZA.License.Core assembly for test code. It
 * adds no members beyond the resolved type and the attach helper, so only the BaseShadow members,
 * such as Target, reach the wrapped object.
 */
namespace MIVEZA.License.Core.Communication
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    [Shadowing("MIVEZA.License.Core.Communication.PviConnectionWrapper")]
    public class PviConnectionWrapper_Accessor : BaseShadow
    {
        protected static PrivateType m_privateType;

        static PviConnectionWrapper_Accessor()
        {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Communication.PviConnectionWrapper");
        }

        public PviConnectionWrapper_Accessor(PrivateObject b) : base(b)
        {
        }

        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }

        /// <summary>
        /// Binds b to the resolved PviConnectionWrapper type rather than inferring the type from
        /// the object.
        /// </summary>
        public static PviConnectionWrapper_Accessor AttachShadow(object b)
        {
            return new PviConnectionWrapper_Accessor(new PrivateObject(b, m_privateType));
        }
    }
}
