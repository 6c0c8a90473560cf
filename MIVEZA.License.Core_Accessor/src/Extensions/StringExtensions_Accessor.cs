namespace MIVEZA.License.Core.Extensions
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;

    /// <summary>
    /// MIVEZA.License.Core.Extensions.StringExtensions Accessor
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Extensions.StringExtensions")]
    public class StringExtensions_Accessor : BaseShadow
    {
        
        #region Fields
        /// <summary>
        /// One PrivateType for the static string helpers. This accessor has no instance state of
        /// its own.
        /// </summary>
        protected static PrivateType m_privateType; 
        #endregion
        
        #region Constructors
        /// <summary>
        /// Loads the shadowed type on first use. A missing or renamed assembly makes every member
        /// of this accessor throw TypeInitializationException.
        /// </summary>
        static StringExtensions_Accessor()
        {
            // Uses the same assembly display name as the other accessors. It must be kept in step
            // with the product assembly's version.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Extensions.StringExtensions");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringExtensions_Accessor"/> class.
        /// </summary>
        public StringExtensions_Accessor(PrivateObject  target) : 
                base(target)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the underlying type of the shadow class
        /// </summary>
        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Attaches to an existing instance of type MIVEZA.License.Core.Extensions.StringExtensions and returns the attached object.
        /// This method should be used on types that have fields of this type marked with the ShadowAttribute.
        /// </summary>
        /// <param name="target">Instance of the original type to attach to</param>
        /// <returns>An accessor class that can be used to access private members of the original type</returns>
        public static StringExtensions_Accessor AttachShadow(object target)
        {
            // The shadowed type only has static members, so attaching to an instance is of little
            // use here. The method is kept so all accessors share the same shape.
            return new StringExtensions_Accessor( new PrivateObject(target, m_privateType));
        }

        /// <summary>
        /// StringExtensions_Accessor.IsWibuTicket
        /// </summary>
        [ShadowingAttribute("IsWibuTicket@1")]
        public static System.Boolean IsWibuTicket(System.String instance)
        {
             Type[] paramTypes = new Type[1];
             object[] paramValues = new object[1];
             // The single System.String parameter type selects the one-argument overload named by
             // the "@1" tag.
             paramTypes[0] = typeof(System.String);
             // The test value is passed as-is, including null or empty strings. How those cases
             // are handled is decided by the target.
             paramValues[0] = instance;
             // Unboxing to Boolean. The target's bool result is never null, so the cast holds on
             // any call that returns normally.
             return (System.Boolean)m_privateType.InvokeStatic("IsWibuTicket", paramTypes, paramValues);
        }

        /// <summary>
        /// StringExtensions_Accessor.IsOldSerialNumber
        /// </summary>
        [ShadowingAttribute("IsOldSerialNumber@1")]
        public static System.Boolean IsOldSerialNumber(System.String instance)
        {
             Type[] paramTypes = new Type[1];
             object[] paramValues = new object[1];
             paramTypes[0] = typeof(System.String);
             paramValues[0] = instance;
             // Same call pattern as IsWibuTicket. Only the member name differs, and it must match
             // the target's private method name exactly.
             return (System.Boolean)m_privateType.InvokeStatic("IsOldSerialNumber", paramTypes, paramValues);
        }
        #endregion
    }
}
