namespace MIVEZA.License.Core.Results
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    using System;

    /// <summary>
    /// This type is used to test private and internal members of the MIVEZA.License.Core.Results.GetContextFileResult class.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Results.GetContextFileResult")]
    public class GetContextFileResult_Accessor : global::MIVEZA.License.Core.Results.Result_Accessor {
        
        /// <summary>
        /// This is use the internal object.
        /// </summary>
        protected static PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the GetContextFileResult_Accessor class.
        /// </summary>
        static GetContextFileResult_Accessor() {
            // The type is looked up by assembly display name and full type name, so renaming the
            // class or changing the assembly version breaks every accessor of this class at type
            // load.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Results.GetContextFileResult");
        }

        /// <summary>
        /// Initializes a new instance of the GetContextFileResult_Accessor class.
        /// </summary>
        /// <param name="b">Remote object</param>
        public GetContextFileResult_Accessor(PrivateObject b) : 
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
        public static GetContextFileResult_Accessor AttachShadow(object b) {
            // The PrivateObject is bound to the shadowed type, so members are resolved on that
            // type rather than on a subclass of the passed object.
            return new GetContextFileResult_Accessor(new PrivateObject(b, m_privateType));
        }

        /// <summary>
        /// Gets or sets shadows the type's property
        /// </summary>
        [ShadowingAttribute("ContextFileBuffer")]
        public string ContextFileBuffer {
            [ShadowingAttribute("get_ContextFileBuffer@0")]
            get {
                object[] objArray = new object[0];
                Type[] type = new Type[0];
                // Invocation is by the compiler-generated accessor name, so a rename of the
                // property in the target class fails only at run time.
                return ((string)(this.m_privateObject.Invoke("get_ContextFileBuffer", type, objArray)));
            }
            [ShadowingAttribute("set_ContextFileBuffer@1")]
            set {
                object[] objArray = new object[1];
                Type[] type = new Type[1];
                // The parameter type array selects the setter overload; it must match the property
                // type exactly.
                type[0] = typeof(string);
                objArray[0] = ((object)(value));
                this.m_privateObject.Invoke("set_ContextFileBuffer", type, objArray);
            }
        }
    }
}
