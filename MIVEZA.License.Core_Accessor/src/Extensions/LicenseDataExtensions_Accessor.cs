/*
 * Lets tests call the static members of the license-data extension class through reflection. A
 * static constructor resolves the target type once into a shared PrivateType, and AttachShadow and
 * every static wrapper then use it; the wrappers keep no state of their own. Each wrapper fills a
 * Type array and a value array in the same slot order, hands both to InvokeStatic so the overload
 * is matched by exact signature, and casts the returned object back to the declared return type.
 */
namespace MIVEZA.License.Core.Extensions
{
    using MIVEZA.License.Core.Data;
    using MIVEZA.License.Core.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// MIVEZA.License.Core.Extensions.LicenseDataExtensions Accessor
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Extensions.LicenseDataExtensions")]
    public class LicenseDataExtensions_Accessor : BaseShadow
    {
        
        #region Fields
        /// <summary>
        /// Set once by the static constructor before any static member of this class can run, so
        /// the wrappers use it without a null check.
        /// </summary>
        protected static PrivateType m_privateType; 
        #endregion
        
        #region Constructors
        static LicenseDataExtensions_Accessor()
        {
            // The target is named by assembly display name and full type name as plain strings, so
            // renaming or moving that class breaks this only at run time; any exception thrown
            // here reaches callers as a TypeInitializationException on first use of this class.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Extensions.LicenseDataExtensions");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseDataExtensions_Accessor"/> class.
        /// </summary>
        public LicenseDataExtensions_Accessor(PrivateObject  target) : 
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
                // Returns the same PrivateType the wrappers use, so a test can reach members of
                // the target that have no wrapper here.
                return m_privateType;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Attaches to an existing instance of type MIVEZA.License.Core.Extensions.LicenseDataExtensions and returns the attached object.
        /// This method should be used on types that have fields of this type marked with the ShadowAttribute.
        /// </summary>
        /// <param name="target">Instance of the original type to attach to</param>
        /// <returns>An accessor class that can be used to access private members of the original type</returns>
        public static LicenseDataExtensions_Accessor AttachShadow(object target)
        {
            // Binding the PrivateObject to the shadowed type makes member lookups resolve against
            // that type rather than against the runtime type of target.
            return new LicenseDataExtensions_Accessor( new PrivateObject(target, m_privateType));
        }

        /// <summary>
        /// LicenseDataExtensions_Accessor.CreateCopy
        /// </summary>
        [ShadowingAttribute("CreateCopy@3")]
        public static MIVEZA.License.Core.Data.LicenseData CreateCopy(MIVEZA.License.Core.Data.LicenseData instance, [Optional]System.Int32 count, [Optional]System.Boolean ignoreAvailableCount)
        {
             // The two arrays are parallel: slot i of paramTypes describes slot i of paramValues,
             // and InvokeStatic matches the target overload on the whole type list, here three
             // entries.
             Type[] paramTypes = new Type[3];
             object[] paramValues = new object[3];
             paramTypes[0] = typeof(MIVEZA.License.Core.Data.LicenseData);
             paramTypes[1] = typeof(System.Int32);
             paramTypes[2] = typeof(System.Boolean);
             paramValues[0] = instance;
             // Because these parameters are marked Optional without a default value, a caller that
             // omits them passes 0 and false, and both are still forwarded explicitly;
             // CreateCopy(data) therefore sends (data, 0, false) to the target.
             paramValues[1] = count;
             paramValues[2] = ignoreAvailableCount;
             // A plain cast, not a conversion, so the target's result must already be a
             // LicenseData or null.
             return (MIVEZA.License.Core.Data.LicenseData)m_privateType.InvokeStatic("CreateCopy", paramTypes, paramValues);
        }

        /// <summary>
        /// LicenseDataExtensions_Accessor.GetLicenseIdent
        /// </summary>
        [ShadowingAttribute("GetLicenseIdent@1")]
        public static System.Int32 GetLicenseIdent(MIVEZA.License.Core.Data.LicenseData instance)
        {
             Type[] paramTypes = new Type[1];
             object[] paramValues = new object[1];
             paramTypes[0] = typeof(MIVEZA.License.Core.Data.LicenseData);
             paramValues[0] = instance;
             // Reflection returns the int boxed as object; this cast unboxes it.
             return (System.Int32)m_privateType.InvokeStatic("GetLicenseIdent", paramTypes, paramValues);
        }

        /// <summary>
        /// LicenseDataExtensions_Accessor.GetLicenseIdentString
        /// </summary>
        [ShadowingAttribute("GetLicenseIdentString@2")]
        public static System.String GetLicenseIdentString(MIVEZA.License.Core.Data.LicenseData instance, [Optional]System.Boolean createInstalledLicenseIdent)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             paramTypes[0] = typeof(MIVEZA.License.Core.Data.LicenseData);
             paramTypes[1] = typeof(System.Boolean);
             paramValues[0] = instance;
             // An omitted createInstalledLicenseIdent reaches the target as false, since the
             // wrapper always fills both slots.
             paramValues[1] = createInstalledLicenseIdent;
             return (System.String)m_privateType.InvokeStatic("GetLicenseIdentString", paramTypes, paramValues);
        }

        /// <summary>
        /// LicenseDataExtensions_Accessor.SetCount
        /// </summary>
        [ShadowingAttribute("SetCount@2")]
        public static MIVEZA.License.Core.Results.Result SetCount(MIVEZA.License.Core.Data.LicenseData instance, System.Int32 count)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             // Both types are required for the lookup, so the target must declare exactly
             // LicenseData and Int32 in this order.
             paramTypes[0] = typeof(MIVEZA.License.Core.Data.LicenseData);
             paramTypes[1] = typeof(System.Int32);
             paramValues[0] = instance;
             paramValues[1] = count;
             // The wrapper neither inspects nor alters the returned Result; success or failure is
             // decided entirely by the target.
             return (MIVEZA.License.Core.Results.Result)m_privateType.InvokeStatic("SetCount", paramTypes, paramValues);
        }

        /// <summary>
        /// LicenseDataExtensions_Accessor.IsValidOnContainer
        /// </summary>
        [ShadowingAttribute("IsValidOnContainer@2")]
        public static System.Boolean IsValidOnContainer(MIVEZA.License.Core.Data.LicenseData instance, MIVEZA.License.Core.Data.LicenseContainer container)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             paramTypes[0] = typeof(MIVEZA.License.Core.Data.LicenseData);
             paramTypes[1] = typeof(MIVEZA.License.Core.Data.LicenseContainer);
             paramValues[0] = instance;
             paramValues[1] = container;
             // The bool comes back from the target after unboxing; no check of instance or
             // container happens on this side of the call.
             return (System.Boolean)m_privateType.InvokeStatic("IsValidOnContainer", paramTypes, paramValues);
        }

        /// <summary>
        /// LicenseDataExtensions_Accessor.AreValidOnContainer
        /// </summary>
        [ShadowingAttribute("AreValidOnContainer@2")]
        public static System.Boolean AreValidOnContainer(IEnumerable<MIVEZA.License.Core.Data.LicenseData> instance, MIVEZA.License.Core.Data.LicenseContainer container)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             // The declared interface type is used for the lookup, not the argument's runtime
             // type, so passing a List or an array of LicenseData still selects the same overload.
             paramTypes[0] = typeof(IEnumerable<MIVEZA.License.Core.Data.LicenseData>);
             paramTypes[1] = typeof(MIVEZA.License.Core.Data.LicenseContainer);
             paramValues[0] = instance;
             paramValues[1] = container;
             return (System.Boolean)m_privateType.InvokeStatic("AreValidOnContainer", paramTypes, paramValues);
        }

        /// <summary>
        /// LicenseDataExtensions_Accessor.GetContainerSerialNumber
        /// </summary>
        [ShadowingAttribute("GetContainerSerialNumber@1")]
        public static System.String GetContainerSerialNumber(MIVEZA.License.Core.Data.LicenseData instance)
        {
             Type[] paramTypes = new Type[1];
             object[] paramValues = new object[1];
             paramTypes[0] = typeof(MIVEZA.License.Core.Data.LicenseData);
             paramValues[0] = instance;
             // A null string returned by the target passes through this cast unchanged.
             return (System.String)m_privateType.InvokeStatic("GetContainerSerialNumber", paramTypes, paramValues);
        }
        #endregion
    }
}
