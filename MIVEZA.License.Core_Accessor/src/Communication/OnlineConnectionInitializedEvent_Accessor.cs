/*
 * Lets test code call the OnlineConnectionInitializedEvent delegate type of the
 * MIVEZA.License.Core assembly through reflection. Invoke makes a synchronous call, and
 * BeginInvoke with EndInvoke makes an asynchronous one. The IAsyncResult that BeginInvoke returns
 * is the handle EndInvoke takes back. Object-typed arguments that are accessors are unwrapped to
 * their Target before forwarding, so the delegate gets the real objects.
 */
namespace MIVEZA.License.Core.Communication
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;

    [Shadowing("MIVEZA.License.Core.Communication.OnlineConnectionInitializedEvent")]
    public class OnlineConnectionInitializedEvent_Accessor : BaseShadow
    {
        protected static PrivateType m_privateType;

        static OnlineConnectionInitializedEvent_Accessor()
        {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Communication.OnlineConnectionInitializedEvent");
        }

        public OnlineConnectionInitializedEvent_Accessor(PrivateObject b) : base(b)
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
        /// b needs to be the delegate instance itself, since Invoke, BeginInvoke and EndInvoke are
        /// looked up on the resolved delegate type.
        /// </summary>
        public static OnlineConnectionInitializedEvent_Accessor AttachShadow(object b)
        {
            return new OnlineConnectionInitializedEvent_Accessor(new PrivateObject(b, m_privateType));
        }

        [Shadowing("Invoke@2")]
        public virtual void Invoke(object sender, OnlineConnectionInitializedEventArgs eventArgs)
        {
            Type[] paramTypes = new Type[] { typeof(object), typeof(OnlineConnectionInitializedEventArgs) };
            // args first holds the raw sender, and slot 0 is then overwritten with the unwrapped
            // one, so an accessor passed as sender becomes its Target. eventArgs already has the
            // real type and is not unwrapped.
            object[] args = new object[] { sender, eventArgs };
            int index = 0;
            object obj1 = sender;
            if ((sender != null) && (obj1 is BaseShadow))
            {
                obj1 = ((BaseShadow) obj1).Target;
            }
            args[index] = obj1;
            this.m_privateObject.Invoke("Invoke", paramTypes, args);
        }

        [Shadowing("BeginInvoke@4")]
        public virtual IAsyncResult BeginInvoke(object sender, OnlineConnectionInitializedEventArgs eventArgs, AsyncCallback callback, object @object)
        {
            Type[] paramTypes = new Type[] { typeof(object), typeof(OnlineConnectionInitializedEventArgs), typeof(AsyncCallback), typeof(object) };
            // Only the object-typed slots can hold accessors. Sender at index 0 and the state
            // object at index 3 are unwrapped, while eventArgs and the callback pass unchanged.
            object[] args = new object[] { sender, eventArgs, callback, @object };
            int index = 0;
            object obj1 = sender;
            if ((sender != null) && (obj1 is BaseShadow))
            {
                obj1 = ((BaseShadow) obj1).Target;
            }
            args[index] = obj1;
            int objectIndex = 3;
            object obj2 = @object;
            if ((@object != null) && (obj2 is BaseShadow))
            {
                obj2 = ((BaseShadow) obj2).Target;
            }
            args[objectIndex] = obj2;
            // The returned IAsyncResult is the handle to pass to EndInvoke to complete the
            // asynchronous call.
            return (IAsyncResult) this.m_privateObject.Invoke("BeginInvoke", paramTypes, args);
        }

        [Shadowing("EndInvoke@1")]
        public virtual void EndInvoke(IAsyncResult result)
        {
            Type[] paramTypes = new Type[] { typeof(IAsyncResult) };
            // Hands the handle to the delegate's EndInvoke, which waits for the asynchronous call
            // to finish if it is still running.
            object[] args = new object[] { result };
            this.m_privateObject.Invoke("EndInvoke", paramTypes, args);
        }

    }
}
