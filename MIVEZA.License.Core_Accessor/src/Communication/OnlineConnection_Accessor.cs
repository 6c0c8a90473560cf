/*
 * Gives test code read and write access to the Server, Port, ConnectionParameters and
 * DeviceParameters properties of OnlineConnection in the MIVEZA.License.Core assembly. Each getter
 * and setter forwards through the inherited PrivateObject to the wrapped instance, found by
 * accessor method name and an explicit parameter type list. The target type is resolved once into
 * a static PrivateType shared by all instances.
 */
namespace MIVEZA.License.Core.Communication
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;

    [Shadowing("MIVEZA.License.Core.Communication.OnlineConnection")]
    public class OnlineConnection_Accessor : BaseShadow
    {
        protected static PrivateType m_privateType;

        static OnlineConnection_Accessor()
        {
            // Any exception thrown while resolving the type here reaches callers as a
            // TypeInitializationException on first use of the class.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Communication.OnlineConnection");
        }

        public OnlineConnection_Accessor(PrivateObject b) : base(b)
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
        /// The wrapped object is looked up against the OnlineConnection type, so it needs to be an
        /// instance of it.
        /// </summary>
        public static OnlineConnection_Accessor AttachShadow(object b)
        {
            return new OnlineConnection_Accessor(new PrivateObject(b, m_privateType));
        }

        [Shadowing("ConnectionParameters")]
        public string ConnectionParameters
        {
            [Shadowing("get_ConnectionParameters@0")]
            get
            {
                // The empty type list selects get_ConnectionParameters, and the string result is
                // cast directly, so null passes through.
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (string) this.m_privateObject.Invoke("get_ConnectionParameters", paramTypes, args);
            }
            [Shadowing("set_ConnectionParameters@1")]
            set
            {
                // typeof(string) fixes the setter signature, so a null value still matches
                // set_ConnectionParameters(string).
                Type[] paramTypes = new Type[] { typeof(string) };
                object[] args = new object[] { value };
                this.m_privateObject.Invoke("set_ConnectionParameters", paramTypes, args);
            }
        }

        [Shadowing("DeviceParameters")]
        public string DeviceParameters
        {
            [Shadowing("get_DeviceParameters@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (string) this.m_privateObject.Invoke("get_DeviceParameters", paramTypes, args);
            }
            [Shadowing("set_DeviceParameters@1")]
            set
            {
                // Same pattern as ConnectionParameters: the string reaches set_DeviceParameters
                // unchanged, null included.
                Type[] paramTypes = new Type[] { typeof(string) };
                object[] args = new object[] { value };
                this.m_privateObject.Invoke("set_DeviceParameters", paramTypes, args);
            }
        }

        [Shadowing("Port")]
        public int Port
        {
            [Shadowing("get_Port@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                // The getter returns a boxed int that is unboxed here. Port is read from the
                // target on every access and never cached in the accessor.
                return (int) this.m_privateObject.Invoke("get_Port", paramTypes, args);
            }
            [Shadowing("set_Port@1")]
            set
            {
                // The int is boxed into the argument array. The accessor does no range check, so
                // the value reaches set_Port as given.
                Type[] paramTypes = new Type[] { typeof(int) };
                object[] args = new object[] { value };
                this.m_privateObject.Invoke("set_Port", paramTypes, args);
            }
        }

        [Shadowing("Server")]
        public string Server
        {
            [Shadowing("get_Server@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (string) this.m_privateObject.Invoke("get_Server", paramTypes, args);
            }
            [Shadowing("set_Server@1")]
            set
            {
                // The value reaches set_Server unchanged. typeof(string) keeps the lookup
                // unambiguous when the value is null.
                Type[] paramTypes = new Type[] { typeof(string) };
                object[] args = new object[] { value };
                this.m_privateObject.Invoke("set_Server", paramTypes, args);
            }
        }
    }
}
