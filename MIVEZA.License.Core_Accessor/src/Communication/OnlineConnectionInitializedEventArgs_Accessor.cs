/*
 * Gives test code reflective access to the Initialized property of
 * OnlineConnectionInitializedEventArgs in the MIVEZA.License.Core assembly. The target type is
 * resolved once into a shared PrivateType. Each accessor then forwards get and set calls by member
 * name to the instance it wraps.
 */
namespace MIVEZA.License.Core.Communication
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;

    [Shadowing("MIVEZA.License.Core.Communication.OnlineConnectionInitializedEventArgs")]
    public class OnlineConnectionInitializedEventArgs_Accessor : BaseShadow
    {
        protected static PrivateType m_privateType;

        static OnlineConnectionInitializedEventArgs_Accessor()
        {
            // Resolved once per class. If loading the type fails, the static constructor throws
            // and the class cannot be used.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Communication.OnlineConnectionInitializedEventArgs");
        }

        public OnlineConnectionInitializedEventArgs_Accessor(PrivateObject b) : base(b)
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
        /// b needs to be an OnlineConnectionInitializedEventArgs, because the lookups are made
        /// against the resolved type rather than the object's own type.
        /// </summary>
        public static OnlineConnectionInitializedEventArgs_Accessor AttachShadow(object b)
        {
            return new OnlineConnectionInitializedEventArgs_Accessor(new PrivateObject(b, m_privateType));
        }

        [Shadowing("Initialized")]
        public bool Initialized
        {
            [Shadowing("get_Initialized@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (bool) this.m_privateObject.Invoke("get_Initialized", paramTypes, args);
            }
            [Shadowing("set_Initialized@1")]
            set
            {
                // typeof(bool) selects set_Initialized(bool), and the value is boxed into the
                // argument array.
                Type[] paramTypes = new Type[] { typeof(bool) };
                object[] args = new object[] { value };
                this.m_privateObject.Invoke("set_Initialized", paramTypes, args);
            }
        }
    }
}
