/*
 * Exposes the members of a license data type to test code through reflection. A test wraps a
 * target instance in a PrivateObject, either with the public constructor or with AttachShadow.
 * Each property or method here then packs its arguments into a Type array and an object array and
 * forwards the call by name to that instance. The target type is resolved once, from an
 * assembly-qualified name, by the static constructor and kept in the shared static m_privateType,
 * which AttachShadow, ShadowedType and the static members all reuse. Results come back as object
 * and are cast to the declared type, so a type mismatch shows up only as an exception at call
 * time.
 */
namespace MIVEZA.License.Core.Data
{
    /// <summary>
    /// The following code contains code implemented by Microsoft to support the accessor functionality. Modifying
    /// the code may produce unexpected results if the Shadow functionality cannot find the appropriate private members
    /// to be called. If this occurs you can regenerate this accessor file.
    /// </summary>
    [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("MIVEZA.License.Core.Data.LicenseData")]
    public class LicenseData_Accessor : Microsoft.VisualStudio.TestTools.UnitTesting.BaseShadow, System.Collections.Generic.IEqualityComparer<LicenseData>, System.IEquatable<LicenseData>, VALVINOR.TechnologyGuarding.Interfaces.ILicenseData
    {
        /// <summary>
        /// Runs once, before the first use of any member, so every accessor instance and every
        /// static member shares one PrivateType. If the assembly or type cannot be resolved, the
        /// exception escapes this static constructor. Every later use of the class then throws
        /// TypeInitializationException, and the first cause is found only in its InnerException.
        /// </summary>
        static LicenseData_Accessor()
        {
            // The assembly name includes a version and a null public key token, so the lookup
            // depends on that exact assembly identity. The second string is the full type name.
            // Nothing links either string to the real type at compile time, so renaming the
            // namespace or class means editing this string by hand.
            m_privateType = new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Data.LicenseData");
        }
        
        /// <summary>
        /// Wraps an existing PrivateObject; the base class keeps it as m_privateObject, which every
        /// instance member below calls through. The wrapped object must be an instance of the
        /// shadowed type, or the name-based calls find no matching member and fail only when
        /// invoked.
        /// </summary>
        public LicenseData_Accessor(Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject b) : 
                base(b)
        {
        }
        
        /// <summary>
        /// Returns the shared PrivateType so tests can call static members or read static fields
        /// that this accessor does not expose itself.
        /// </summary>
        public static Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// Entry point when a test holds a plain target object. It builds the PrivateObject with
        /// m_privateType as the lookup type, so member names are resolved against the shadowed
        /// type. The new accessor and the caller share the same target, so changes made through
        /// either are seen by both.
        /// </summary>
        public static LicenseData_Accessor AttachShadow(object b)
        {
            return new LicenseData_Accessor(new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject(b, m_privateType));
        }
        
        /// <summary>
        /// Assigned by the static constructor and read by ShadowedType, AttachShadow,
        /// SynchronizationObject and FromXmlElement; one value serves every instance.
        /// </summary>
        protected static Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType m_privateType;
        
        /// <summary>
        /// Only a getter is exposed for Category, so tests cannot assign it through the accessor.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Category")]
        public string Category
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Category@0")]
            get
            {
                // Empty type and value arrays select the parameterless method. The name passed is
                // the runtime method behind the property getter, so it must match the target's
                // property name exactly, including case.
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Invoke returns object; the cast to string is a reference cast, so a null result
                // comes back as null instead of throwing.
                return ((string)(m_privateObject.Invoke("get_Category", paramTypes, paramValues)));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Count")]
        public int Count
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Count@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Unboxing to int throws NullReferenceException if the call yields null, and
                // InvalidCastException if the target property has any other type, for example
                // long, even when the value fits.
                return ((int)(m_privateObject.Invoke("get_Count", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_Count@1")]
            set
            {
                // The explicit typeof(int) entry, not the runtime type of the boxed value, chooses
                // which set_Count overload is invoked.
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                paramTypes[0] = typeof(int);
                paramValues[0] = value;
                m_privateObject.Invoke("set_Count", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Description")]
        public string Description
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Description@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                return ((string)(m_privateObject.Invoke("get_Description", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_Description@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The parameter type is recorded apart from the value so that a null description
                // can still be passed; a null in paramValues carries no type information of its
                // own.
                paramTypes[0] = typeof(string);
                paramValues[0] = value;
                m_privateObject.Invoke("set_Description", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("FirmCode")]
        public uint FirmCode
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_FirmCode@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // The cast must be to uint exactly. A boxed int cannot be unboxed as uint even
                // when the value is in range, so a change to the target property's type breaks
                // this getter at run time, not at build time.
                return ((uint)(m_privateObject.Invoke("get_FirmCode", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_FirmCode@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The value is boxed as uint, and the type entry makes the lookup require a uint
                // parameter on the target's setter.
                paramTypes[0] = typeof(uint);
                paramValues[0] = value;
                m_privateObject.Invoke("set_FirmCode", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("FromVersion")]
        public MIVEZA.License.Core.HelpClasses.Version FromVersion
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_FromVersion@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // The cast is to the library's own HelpClasses.Version type, not System.Version; a
                // target returning System.Version would fail here with InvalidCastException.
                return ((MIVEZA.License.Core.HelpClasses.Version)(m_privateObject.Invoke("get_FromVersion", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_FromVersion@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The setter is matched on the same helper Version type. A null version can still
                // be passed because the parameter type is given here and not taken from the value.
                paramTypes[0] = typeof(MIVEZA.License.Core.HelpClasses.Version);
                paramValues[0] = value;
                m_privateObject.Invoke("set_FromVersion", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("IsSoftwareLicense")]
        public bool IsSoftwareLicense
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_IsSoftwareLicense@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Read-only through the accessor. A null from the target would make this unboxing
                // to bool throw NullReferenceException.
                return ((bool)(m_privateObject.Invoke("get_IsSoftwareLicense", paramTypes, paramValues)));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Name")]
        public string Name
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Name@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Plain string passthrough; a null name comes back as null.
                return ((string)(m_privateObject.Invoke("get_Name", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_Name@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // typeof(string) keeps the setter lookup working when value is null.
                paramTypes[0] = typeof(string);
                paramValues[0] = value;
                m_privateObject.Invoke("set_Name", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("OrderNumber")]
        public string OrderNumber
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_OrderNumber@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Read through the parameterless getter; a null result passes through as null.
                return ((string)(m_privateObject.Invoke("get_OrderNumber", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_OrderNumber@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // As with the other string setters, the explicit type entry lets null be assigned.
                paramTypes[0] = typeof(string);
                paramValues[0] = value;
                m_privateObject.Invoke("set_OrderNumber", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("ToVersion")]
        public MIVEZA.License.Core.HelpClasses.Version ToVersion
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_ToVersion@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Paired with FromVersion, but the accessor forwards each property on its own, so
                // setting one never changes the other here.
                return ((MIVEZA.License.Core.HelpClasses.Version)(m_privateObject.Invoke("get_ToVersion", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_ToVersion@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // Matched on the helper Version type, as in the FromVersion setter.
                paramTypes[0] = typeof(MIVEZA.License.Core.HelpClasses.Version);
                paramValues[0] = value;
                m_privateObject.Invoke("set_ToVersion", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Type")]
        public string Type
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Type@0")]
            get
            {
                // Inside this class the name Type refers to this string property, which is one
                // reason the arrays here spell out System.Type in full; the getter is still
                // reached as get_Type.
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                return ((string)(m_privateObject.Invoke("get_Type", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_Type@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The string type entry selects set_Type; a null value is accepted by the lookup.
                paramTypes[0] = typeof(string);
                paramValues[0] = value;
                m_privateObject.Invoke("set_Type", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("UsagePeriod")]
        public uint UsagePeriod
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_UsagePeriod@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Same exact-type rule as FirmCode: only a boxed uint unboxes here; a target
                // returning int or long throws even for small values.
                return ((uint)(m_privateObject.Invoke("get_UsagePeriod", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_UsagePeriod@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // typeof(uint) must match the target setter's parameter type exactly for the call
                // to resolve.
                paramTypes[0] = typeof(uint);
                paramValues[0] = value;
                m_privateObject.Invoke("set_UsagePeriod", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("AxisCount")]
        public int AxisCount
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_AxisCount@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Unboxed as int; a null or differently typed result throws instead of returning a
                // default.
                return ((int)(m_privateObject.Invoke("get_AxisCount", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_AxisCount@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The int type entry selects set_AxisCount; the value is boxed into paramValues
                // before the call.
                paramTypes[0] = typeof(int);
                paramValues[0] = value;
                m_privateObject.Invoke("set_AxisCount", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("ChannelCount")]
        public int ChannelCount
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_ChannelCount@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Follows the same int unboxing rules as AxisCount and Count.
                return ((int)(m_privateObject.Invoke("get_ChannelCount", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_ChannelCount@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // Selects set_ChannelCount by its single int parameter.
                paramTypes[0] = typeof(int);
                paramValues[0] = value;
                m_privateObject.Invoke("set_ChannelCount", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("IdentString")]
        public string IdentString
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_IdentString@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Read-only through the accessor; tests cannot assign IdentString here.
                return ((string)(m_privateObject.Invoke("get_IdentString", paramTypes, paramValues)));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("ProductCode")]
        public uint ProductCode
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_ProductCode@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Unboxed as uint with the same exact-type requirement as FirmCode and
                // UsagePeriod.
                return ((uint)(m_privateObject.Invoke("get_ProductCode", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_ProductCode@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The uint type entry must match the target setter's parameter type.
                paramTypes[0] = typeof(uint);
                paramValues[0] = value;
                m_privateObject.Invoke("set_ProductCode", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Url")]
        public string Url
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Url@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Returned as stored by the target; the accessor neither parses nor checks the
                // text.
                return ((string)(m_privateObject.Invoke("get_Url", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_Url@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The string type entry lets a null Url be passed to the target's setter.
                paramTypes[0] = typeof(string);
                paramValues[0] = value;
                m_privateObject.Invoke("set_Url", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("UsagePeriodStartTime")]
        public System.DateTime UsagePeriodStartTime
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_UsagePeriodStartTime@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // DateTime is a value type, so a null result throws NullReferenceException on
                // unboxing instead of yielding DateTime.MinValue.
                return ((System.DateTime)(m_privateObject.Invoke("get_UsagePeriodStartTime", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_UsagePeriodStartTime@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // Because DateTime is a value type, the setter always passes a concrete value;
                // this signature cannot pass an absent start time.
                paramTypes[0] = typeof(System.DateTime);
                paramValues[0] = value;
                m_privateObject.Invoke("set_UsagePeriodStartTime", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("UsagePeriodEndTime")]
        public System.DateTime UsagePeriodEndTime
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_UsagePeriodEndTime@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Only readable here: the accessor offers setters for UsagePeriodStartTime and
                // UsagePeriod but none for the end time.
                return ((System.DateTime)(m_privateObject.Invoke("get_UsagePeriodEndTime", paramTypes, paramValues)));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("UsagePeriodEnded")]
        public bool UsagePeriodEnded
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_UsagePeriodEnded@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Unboxed as bool; a null result throws.
                return ((bool)(m_privateObject.Invoke("get_UsagePeriodEnded", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_UsagePeriodEnded@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The bool type entry selects set_UsagePeriodEnded, so tests can set this flag
                // directly, separately from the start time and period.
                paramTypes[0] = typeof(bool);
                paramValues[0] = value;
                m_privateObject.Invoke("set_UsagePeriodEnded", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("IsValid")]
        public bool IsValid
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_IsValid@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Read-only through the accessor; a test can only read IsValid, not assign it.
                return ((bool)(m_privateObject.Invoke("get_IsValid", paramTypes, paramValues)));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("SynchronizationObject")]
        public static object SynchronizationObject
        {
            get
            {
                // Reads a static field, not a property, through the shared PrivateType, so no
                // wrapped instance is needed. Every caller gets the same reference that the target
                // type holds in that field. A test that locks on it contends with any other code
                // that locks the same object.
                return ((object)(m_privateType.GetStaticField("SynchronizationObject")));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Equals@2")]
        public bool Equals(LicenseData x, LicenseData y)
        {
            // Two LicenseData entries in the type array select the two-argument comparer overload
            // on the target, not Equals(object) or the one-argument Equals. Either argument may be
            // null, because the types are given explicitly.
            System.Type[] paramTypes = new System.Type[2];
            object[] paramValues = new object[2];
            paramTypes[0] = typeof(LicenseData);
            paramTypes[1] = typeof(LicenseData);
            paramValues[0] = x;
            paramValues[1] = y;
            return ((bool)(m_privateObject.Invoke("Equals", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Equals@1")]
        public bool Equals(LicenseData other)
        {
            // A single LicenseData entry selects the IEquatable overload on the target; other is
            // passed unchanged and may be null.
            System.Type[] paramTypes = new System.Type[1];
            object[] paramValues = new object[1];
            paramTypes[0] = typeof(LicenseData);
            paramValues[0] = other;
            return ((bool)(m_privateObject.Invoke("Equals", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("GetHashCode@1")]
        public int GetHashCode(LicenseData obj)
        {
            // The one LicenseData parameter type keeps the lookup away from the parameterless
            // GetHashCode. Hashed collections that use this accessor as their comparer rely on the
            // target keeping this result consistent with Equals(x, y).
            System.Type[] paramTypes = new System.Type[1];
            object[] paramValues = new object[1];
            paramTypes[0] = typeof(LicenseData);
            paramValues[0] = obj;
            return ((int)(m_privateObject.Invoke("GetHashCode", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("GetHashCode@0")]
        public override int GetHashCode()
        {
            // Replaces the accessor's own hash code with the target's. An empty type array selects
            // the target's parameterless GetHashCode and not the comparer overload above.
            System.Type[] paramTypes = new System.Type[0];
            object[] paramValues = new object[0];
            return ((int)(m_privateObject.Invoke("GetHashCode", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("ToString@0")]
        public override string ToString()
        {
            // Forwards so that string formatting and assertion messages show the target's text,
            // not the accessor's type name.
            System.Type[] paramTypes = new System.Type[0];
            object[] paramValues = new object[0];
            return ((string)(m_privateObject.Invoke("ToString", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("FromXmlElement@2")]
        public static LicenseData FromXmlElement(System.Xml.XmlElement xmlElement, System.IO.FileInfo fileInfo)
        {
            // Static, so the call goes through m_privateType.InvokeStatic and needs no wrapped
            // instance. The result is a plain LicenseData; passing it to AttachShadow gives an
            // accessor for its non-public members. The explicit types let null arguments reach the
            // target.
            System.Type[] paramTypes = new System.Type[2];
            object[] paramValues = new object[2];
            paramTypes[0] = typeof(System.Xml.XmlElement);
            paramTypes[1] = typeof(System.IO.FileInfo);
            paramValues[0] = xmlElement;
            paramValues[1] = fileInfo;
            return ((LicenseData)(m_privateType.InvokeStatic("FromXmlElement", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("EnumerateLicenses@1")]
        public System.Collections.Generic.IEnumerable<LicenseData> EnumerateLicenses([System.Runtime.InteropServices.Optional] bool includeSelf)
        {
            // The parameter is marked Optional but given no default value, so a C# caller that
            // leaves out includeSelf passes false, the default for bool.
            System.Type[] paramTypes = new System.Type[1];
            object[] paramValues = new object[1];
            paramTypes[0] = typeof(bool);
            paramValues[0] = includeSelf;
            return ((System.Collections.Generic.IEnumerable<LicenseData>)(m_privateObject.Invoke("EnumerateLicenses", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("WriteLicense@1")]
        public virtual void WriteLicense(System.Xml.XmlWriter xmlWriter)
        {
            // Any output goes to the caller's writer; the accessor neither flushes nor closes it.
            // The method is virtual, so a derived accessor can replace the forwarding.
            System.Type[] paramTypes = new System.Type[1];
            object[] paramValues = new object[1];
            paramTypes[0] = typeof(System.Xml.XmlWriter);
            paramValues[0] = xmlWriter;
            m_privateObject.Invoke("WriteLicense", paramTypes, paramValues);
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("WriteLicenseData@1")]
        public virtual void WriteLicenseData(System.Xml.XmlWriter xmlWriter)
        {
            // Forwarded by its own name, separately from WriteLicense, so a test can call either
            // one on its own; the writer is again owned by the caller.
            System.Type[] paramTypes = new System.Type[1];
            object[] paramValues = new object[1];
            paramTypes[0] = typeof(System.Xml.XmlWriter);
            paramValues[0] = xmlWriter;
            m_privateObject.Invoke("WriteLicenseData", paramTypes, paramValues);
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("GetBoolValueFor@1")]
        public bool GetBoolValueFor(string ident)
        {
            // typeof(string) keeps the overload match working when ident is null. The bool result
            // is unboxed, so a null from the target throws.
            System.Type[] paramTypes = new System.Type[1];
            object[] paramValues = new object[1];
            paramTypes[0] = typeof(string);
            paramValues[0] = ident;
            return ((bool)(m_privateObject.Invoke("GetBoolValueFor", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("GetIntValueFor@1")]
        public int GetIntValueFor(string ident)
        {
            // The result must be boxed as int; for example, a short or long from the target fails
            // the unboxing even if the value is in range.
            System.Type[] paramTypes = new System.Type[1];
            object[] paramValues = new object[1];
            paramTypes[0] = typeof(string);
            paramValues[0] = ident;
            return ((int)(m_privateObject.Invoke("GetIntValueFor", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("GetUIntValueFor@1")]
        public uint GetUIntValueFor(string ident)
        {
            // Unboxes only a boxed uint; an int result, even a positive one, throws
            // InvalidCastException.
            System.Type[] paramTypes = new System.Type[1];
            object[] paramValues = new object[1];
            paramTypes[0] = typeof(string);
            paramValues[0] = ident;
            return ((uint)(m_privateObject.Invoke("GetUIntValueFor", paramTypes, paramValues)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("FileInfo")]
        public System.IO.FileInfo FileInfo
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_FileInfo@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // The accessor passes the FileInfo reference through unchanged and does no file
                // access itself.
                return ((System.IO.FileInfo)(m_privateObject.Invoke("get_FileInfo", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_FileInfo@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The explicit FileInfo type entry lets null be assigned.
                paramTypes[0] = typeof(System.IO.FileInfo);
                paramValues[0] = value;
                m_privateObject.Invoke("set_FileInfo", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("IsActivated")]
        public bool IsActivated
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_IsActivated@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Unboxed as bool; a null result throws.
                return ((bool)(m_privateObject.Invoke("get_IsActivated", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_IsActivated@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // Selects set_IsActivated by its bool parameter.
                paramTypes[0] = typeof(bool);
                paramValues[0] = value;
                m_privateObject.Invoke("set_IsActivated", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("LicenseContainerSerialNumber")]
        public string LicenseContainerSerialNumber
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_LicenseContainerSerialNumber@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Returned as stored by the target; a null result passes through.
                return ((string)(m_privateObject.Invoke("get_LicenseContainerSerialNumber", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_LicenseContainerSerialNumber@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The string type entry allows null to be passed.
                paramTypes[0] = typeof(string);
                paramValues[0] = value;
                m_privateObject.Invoke("set_LicenseContainerSerialNumber", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("ParentLicense")]
        public LicenseData ParentLicense
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_ParentLicense@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Returns the parent as a plain LicenseData, not as an accessor; wrap it with
                // AttachShadow to reach its non-public members.
                return ((LicenseData)(m_privateObject.Invoke("get_ParentLicense", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_ParentLicense@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The setter is matched on LicenseData, so an accessor cannot be passed in place
                // of the parent. The accessor itself does nothing to the parent's SubLicenses
                // list.
                paramTypes[0] = typeof(LicenseData);
                paramValues[0] = value;
                m_privateObject.Invoke("set_ParentLicense", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Properties")]
        public System.Collections.Generic.SortedDictionary<string, object> Properties
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Properties@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Cast to the concrete SortedDictionary type, so enumerating the result yields
                // keys in the order of that dictionary's comparer.
                return ((System.Collections.Generic.SortedDictionary<string, object>)(m_privateObject.Invoke("get_Properties", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_Properties@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The type entry names the closed generic SortedDictionary<string, object>, so a
                // target setter declared with another dictionary type would not match.
                paramTypes[0] = typeof(System.Collections.Generic.SortedDictionary<string, object>);
                paramValues[0] = value;
                m_privateObject.Invoke("set_Properties", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("SubLicenses")]
        public System.Collections.Generic.List<LicenseData> SubLicenses
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_SubLicenses@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Cast to List<LicenseData>; its items are plain LicenseData objects that need
                // AttachShadow before their non-public members can be reached.
                return ((System.Collections.Generic.List<LicenseData>)(m_privateObject.Invoke("get_SubLicenses", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_SubLicenses@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The closed List<LicenseData> type entry selects the setter; a null list can be
                // passed because the type is given explicitly.
                paramTypes[0] = typeof(System.Collections.Generic.List<LicenseData>);
                paramValues[0] = value;
                m_privateObject.Invoke("set_SubLicenses", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("TicketIdent")]
        public string TicketIdent
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_TicketIdent@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Returned as stored by the target; a null result passes through.
                return ((string)(m_privateObject.Invoke("get_TicketIdent", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_TicketIdent@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The string type entry allows a null value.
                paramTypes[0] = typeof(string);
                paramValues[0] = value;
                m_privateObject.Invoke("set_TicketIdent", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("TicketLicenseIdent")]
        public int TicketLicenseIdent
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_TicketLicenseIdent@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Unboxed as int, with the same null and exact-type failures as the other int
                // getters.
                return ((int)(m_privateObject.Invoke("get_TicketLicenseIdent", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_TicketLicenseIdent@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // Selects set_TicketLicenseIdent by its int parameter.
                paramTypes[0] = typeof(int);
                paramValues[0] = value;
                m_privateObject.Invoke("set_TicketLicenseIdent", paramTypes, paramValues);
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("HasPendingOperation")]
        public bool HasPendingOperation
        {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_HasPendingOperation@0")]
            get
            {
                System.Type[] paramTypes = new System.Type[0];
                object[] paramValues = new object[0];
                // Unboxed as bool; a null result throws NullReferenceException.
                return ((bool)(m_privateObject.Invoke("get_HasPendingOperation", paramTypes, paramValues)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_HasPendingOperation@1")]
            set
            {
                System.Type[] paramTypes = new System.Type[1];
                object[] paramValues = new object[1];
                // The bool type entry selects set_HasPendingOperation, so a test can set the flag
                // directly on the wrapped target.
                paramTypes[0] = typeof(bool);
                paramValues[0] = value;
                m_privateObject.Invoke("set_HasPendingOperation", paramTypes, paramValues);
            }
        }
    }
}
