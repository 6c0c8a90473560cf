namespace MIVEZA.License.Core.Results
{
    using VALVINOR.TechnologyGuarding.Interfaces;
    using VALVINOR.TechnologyGuarding.Interfaces.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    using System;

    /// <summary>
    /// This type is used to test private and internal members of the StatusMessage class.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Results.StatusMessage")]
    public class StatusMessage_Accessor : BaseShadow, global::VALVINOR.TechnologyGuarding.Interfaces.Results.IStatusMessage {
        
        /// <summary>
        /// This is use the internal object.
        /// </summary>
        protected static PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the StatusMessage_Accessor class.
        /// </summary>
        static StatusMessage_Accessor() {
            // The type is looked up by assembly display name and full type name, so renaming the
            // class or changing the assembly version breaks every accessor of this class at type
            // load.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Results.StatusMessage");
        }

        /// <summary>
        /// Initializes a new instance of the StatusMessage_Accessor class.
        /// </summary>
        /// <param name="b">Remote object</param>
        public StatusMessage_Accessor(PrivateObject b) : 
                base(b) {
        }

        /// <summary>
        /// Gets the type represented by this shadow class.
        /// </summary>
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        /// <summary>
        /// This is shadowing the original types object and obtain a object from our accessor type.
        /// </summary>
        /// <param name="b">Remote object</param>
        /// <returns>A object from our accessor class</returns>
        public static StatusMessage_Accessor AttachShadow(object b) {
            // The target is bound to StatusMessage; for a ConnectionStatusMessage, use that
            // class's own AttachShadow so its extra members resolve.
            return new StatusMessage_Accessor(new PrivateObject(b, m_privateType));
        }

        /// <summary>
        /// Gets shadows the type's property
        /// </summary>
        [ShadowingAttribute("Message")]
        public string Message {
            [ShadowingAttribute("get_Message@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                // Only a getter is shadowed, so tests cannot set Message through this accessor.
                return ((string)(this.m_privateObject.Invoke("get_Message", type, objArray)));
            }
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("Exception")]
        public Exception Exception {
            [ShadowingAttribute("get_Exception@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                return ((System.Exception)(this.m_privateObject.Invoke("get_Exception", type, objArray)));
            }
            [ShadowingAttribute("set_Exception@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                // The lookup uses System.Exception exactly; a subclass instance can still be
                // passed as the value.
                type[0] = typeof(System.Exception);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_Exception", type, objArray);
            }
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("MessageType")]
        public StatusMessageType MessageType {
            [ShadowingAttribute("get_MessageType@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                return ((global::VALVINOR.TechnologyGuarding.Interfaces.Results.StatusMessageType)(this.m_privateObject.Invoke("get_MessageType", type, objArray)));
            }
            [ShadowingAttribute("set_MessageType@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                // The enum is boxed into the argument array, and the setter is matched by the
                // exact enum type.
                type[0] = typeof(global::VALVINOR.TechnologyGuarding.Interfaces.Results.StatusMessageType);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_MessageType", type, objArray);
            }
        }
    }
}
