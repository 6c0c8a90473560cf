namespace MIVEZA.License.Core.Extensions
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    
    
    /// <summary>Accessor for FrameWorkExtensions Private Type</summary>
    [Shadowing("MIVEZA.License.Core.Extensions.FrameWorkExtensions")]
    public class FrameWorkExtensions_Accessor : BaseShadow
    {
        #region Static Constructor
        static FrameWorkExtensions_Accessor()
        {
            // Extension classes are static, so tests reach their methods only through this
            // PrivateType; the instance constructor and AttachShadow have no object to wrap.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Extensions.FrameWorkExtensions");
        }
        #endregion
        #region Fields
        /// <summary>Accessor for  Private Static Field FrameWorkExtensions</summary>
        protected static PrivateType m_privateType;
        #endregion
        #region Constructors
        /// <summary> 
        /// Initializes a new instance of the <see cref="FrameWorkExtensions_Accessor"/> class for the specified shadowed instance.
        /// </summary>
        /// 
        /// <param name="target">The shadowed instance. This must be an instance of the shadowed type. </param>
        public FrameWorkExtensions_Accessor(PrivateObject target) : 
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
        public static FrameWorkExtensions_Accessor AttachShadow(object b)
        {
                return new FrameWorkExtensions_Accessor(new PrivateObject(b, m_privateType));
        }
        #region Shadow Methods
        /// <summary>Shadow Method BlockingCollection<T> ToBlockingCollection<T>(IEnumerable<T> instance)</summary>
        [Shadowing("ToBlockingCollection@1")]
        public static BlockingCollection<T> ToBlockingCollection<T>(IEnumerable<T> instance)
        {
            Type[] types = { typeof(IEnumerable<T>)};
            object[] arguments = { instance};
            // The generic argument is passed on its own so that reflection closes the generic
            // private method over T before calling it.
            Type[] genericParameters = { typeof(T)};
            object result = m_privateType.InvokeStatic("ToBlockingCollection", types, arguments, genericParameters);
            Type t = typeof(BlockingCollection<T>);
            // A BlockingCollection<T> is never a BaseShadow, so this branch is skipped here; it
            // would only apply if the return type were an accessor type.
            if (t.IsSubclassOf(typeof(BaseShadow)))
            {
                // AttachShadow is found by name and called statically, which means any shadow type
                // used here has to declare a public static AttachShadow.
                System.Reflection.MethodInfo m = t.GetMethod("AttachShadow");
                object[] passedArguments = new object[1];
                passedArguments[0] = result;
                result = m.Invoke(null, passedArguments);
            }
            // The result is cast without a null check, so a null result from the private method is
            // passed straight back to the caller.
            return ((BlockingCollection<T>)(result));
        }
        #endregion
    }
}
