namespace MIVEZA.License.Core.Results
{
    using VALVINOR.TechnologyGuarding.Interfaces;
    using VALVINOR.TechnologyGuarding.Interfaces.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    using System;
    using System.Net;

    /// <summary>
    /// This type is used to test private and internal members of the MIVEZA.License.Core.Results.ConnectionStatusMessage class.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Results.ConnectionStatusMessage")]
    public class ConnectionStatusMessage_Accessor : StatusMessage_Accessor {
        
        /// <summary>
        /// This is use the internal object.
        /// </summary>
        protected static new PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the ConnectionStatusMessage_Accessor class.
        /// </summary>
        static ConnectionStatusMessage_Accessor() {
            // This hides the base class's static field, so this class and StatusMessage_Accessor
            // each keep their own type.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Results.ConnectionStatusMessage");
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionStatusMessage_Accessor class.
        /// </summary>
        /// <param name="b">Remote object</param>
        public ConnectionStatusMessage_Accessor(PrivateObject b) : 
                base(b) {
        }

        /// <summary>
        /// Gets the type represented by this shadow class.
        /// </summary>
        public static new PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        /// <summary>
        /// This is shadowing the original types object and obtain a object from our accessor type.
        /// </summary>
        /// <param name="b">Remote object</param>
        /// <returns>A object from our accessor class</returns>
        public static new ConnectionStatusMessage_Accessor AttachShadow(object b) {
            // This hides the base AttachShadow; calling it through the base class type binds to
            // StatusMessage instead.
            return new ConnectionStatusMessage_Accessor(new PrivateObject(b, m_privateType));
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("HttpStatusCode")]
        public HttpStatusCode HttpStatusCode {
            [ShadowingAttribute("get_HttpStatusCode@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                // The boxed value is unboxed straight to HttpStatusCode, so the target property
                // has to have exactly that enum type.
                return ((System.Net.HttpStatusCode)(this.m_privateObject.Invoke("get_HttpStatusCode", type, objArray)));
            }
            [ShadowingAttribute("set_HttpStatusCode@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                // The type array names HttpStatusCode so the setter taking that enum gets picked.
                type[0] = typeof(System.Net.HttpStatusCode);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_HttpStatusCode", type, objArray);
            }
        }
    }
}
