/*
 * Lets tests read four static constants of the Constants type through MSTest's PrivateType
 * reflection helper. The static constructor binds m_privateType once, before any member runs. Each
 * property then fetches a static field by its name and unboxes it to the declared type.
 */
using System;

using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.License.Core
{
    /// <summary>
    /// Accessor for class Constants
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Constants")]
    public class Constants_Accessor : BaseShadow
    {
        protected static PrivateType m_privateType;

        static Constants_Accessor()
        {
            // Binding uses assembly and type name strings, so a renamed type or changed assembly
            // identity is caught only at run time, when this class is first used.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Constants");
        }

        public Constants_Accessor(PrivateObject privateObject) : base(privateObject)
        {
        }

        public static PrivateType ShadowedType
        {
            get { return m_privateType; }
        }

        public static Constants_Accessor AttachShadow(object target)
        {
            return new Constants_Accessor(new PrivateObject(target, m_privateType));
        }

        [ShadowingAttribute("SoftwareLicenseFirmItemCode")]
        public static uint SoftwareLicenseFirmItemCode
        {
            get { return (uint)m_privateType.GetStaticField("SoftwareLicenseFirmItemCode"); }
        }

        [ShadowingAttribute("IgnoreFirmItemCodesUnder")]
        public static uint IgnoreFirmItemCodesUnder
        {
            get { return (uint)m_privateType.GetStaticField("IgnoreFirmItemCodesUnder"); }
        }

        [ShadowingAttribute("FirmItemCode")]
        public static uint FirmItemCode
        {
            get { return (uint)m_privateType.GetStaticField("FirmItemCode"); }
        }

        [ShadowingAttribute("MustHaveFirmItemCode")]
        public static int MustHaveFirmItemCode
        {
            // Unboxing needs the exact field type. This int cast and the uint casts above fail
            // with InvalidCastException if the field's real type differs.
            get { return (int)m_privateType.GetStaticField("MustHaveFirmItemCode"); }
        }
    }
}
