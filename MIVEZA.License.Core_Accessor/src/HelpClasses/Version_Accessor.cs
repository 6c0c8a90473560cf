 /*
  * Gives tests reach to the library's own Version type through MSTest's PrivateObject and
  * PrivateType reflection helpers. Instance members run on the wrapped target in m_privateObject,
  * which comes from the constructor or AttachShadow. Static members (Empty, TryParse and the
  * comparison operators) run through the type handle that the static constructor resolves once.
  * Each wrapper builds an array of argument types, which picks the overload, and a parallel array
  * of values, then unboxes the reply to the declared type. The comparer and equality interfaces
  * are met by forwarding to the target's own CompareTo, Equals and GetHashCode, so their results
  * are those of the hidden Version.
  */
 namespace MIVEZA.License.Core.HelpClasses {
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.CodeDom.Compiler;
    using MIVEZA.License.Core;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using VALVINOR.AN.PviServices;
    using CodeMeter;
    using MIVEZA.License.Core.Data;
    
    
    /// <summary>
    ///Accessor for Version class (shadowed by PrivateObject)
    ///</summary>
    [ShadowingAttribute("MIVEZA.License.Core.HelpClasses.Version")]
    public class Version_Accessor : BaseShadow, System.IComparable<Version>, System.Collections.Generic.IEqualityComparer<Version>, System.IEquatable<Version> {
        /// <summary>
        /// A type handle shared by every instance and every static wrapper here; the static
        /// constructor sets it before any member can use it.
        /// </summary>
        protected static PrivateType m_privateType;

        static Version_Accessor() {
            // Names the library's own Version type, which is distinct from System.Version despite
            // the same short name.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.HelpClasses.Version");
        }
        
        /// <summary>
        /// Wraps a PrivateObject that already points at a hidden Version; every instance member
        /// below reads and writes through it.
        /// </summary>
        public Version_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        /// <summary>
        /// Exposes the cached handle so a test can reach static members of the hidden type that
        /// this class does not wrap.
        /// </summary>
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// Pairs the given object with the cached type handle, so the type name is not resolved
        /// again for each wrapped value.
        /// </summary>
        public static Version_Accessor AttachShadow(object b) {
            return new Version_Accessor(new PrivateObject(b, m_privateType));
        }
        
        /// <summary>
        /// Read-only shadow of the private field; there is no setter, so tests can only observe it.
        /// </summary>
        [ShadowingAttribute("_versionId")]
        public int _versionId {
            get {
                // GetField finds the field by name on each read; the boxed value is unboxed to
                // int.
                return ((int)(m_privateObject.GetField("_versionId")));
            }
        }
        
        [ShadowingAttribute("Empty")]
        public static Version Empty {
            get {
                // A static field read through the type, so it is shared by every instance and test
                // in the run.
                return ((Version)(m_privateType.GetStaticField("Empty")));
            }
            set {
                // Writing this replaces the shared value for all later tests in the same process,
                // so restore it after use.
                m_privateType.SetStaticField("Empty", value);
            }
        }
        
        /// <summary>
        /// Holds the identifier string; the part properties below are separate members with their
        /// own getters and setters.
        /// </summary>
        [ShadowingAttribute("VersionIdent")]
        public string VersionIdent {
            [ShadowingAttribute("get_VersionIdent@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                // Goes through get_VersionIdent, so any formatting applied by the hidden getter
                // shows in the result.
                return ((string)(m_privateObject.Invoke("get_VersionIdent", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_VersionIdent@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(string);
                invokeParameters[0] = value;
                // Parsing or checking of the identifier, if any, happens in the hidden setter.
                m_privateObject.Invoke("set_VersionIdent", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("Build")]
        public int Build {
            [ShadowingAttribute("get_Build@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                // All four part getters cast to int; a differently typed part in the hidden class
                // throws at run time.
                return ((int)(m_privateObject.Invoke("get_Build", argumentTypes, invokeParameters)));
            }
            // Each part setter hands the int straight to its hidden setter, and the wrapper keeps
            // no copy, so a following get shows what the target stored.
            [ShadowingAttribute("set_Build@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(int);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_Build", argumentTypes, invokeParameters);
            }
        }
        
        /// <summary>
        /// Reading all four parts takes four separate reflective calls, one per getter.
        /// </summary>
        [ShadowingAttribute("Major")]
        public int Major {
            [ShadowingAttribute("get_Major@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                return ((int)(m_privateObject.Invoke("get_Major", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_Major@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(int);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_Major", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("Minor")]
        public int Minor {
            [ShadowingAttribute("get_Minor@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                return ((int)(m_privateObject.Invoke("get_Minor", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_Minor@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(int);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_Minor", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("Revision")]
        public int Revision {
            [ShadowingAttribute("get_Revision@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                return ((int)(m_privateObject.Invoke("get_Revision", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_Revision@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(int);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_Revision", argumentTypes, invokeParameters);
            }
        }

        /// <summary>
        /// A static wrapper, so it needs no accessor instance; it calls the hidden TryParse through
        /// the type handle.
        /// </summary>
        [ShadowingAttribute("TryParse@2")]
        public static bool TryParse(string versionString, out Version version) {
            System.Type[] argumentTypes = new System.Type[2];
            object[] invokeParameters = new object[2];
            argumentTypes[0] = typeof(string);
            // Slot 1 gets a by-ref argument type to match the out parameter, so lookup finds the
            // two-parameter overload.
            argumentTypes[1] = MakeByRefType(typeof(Version));
            // Only slot 0 is filled before the call; slot 1 stays null because the hidden method
            // writes the out value into it.
            invokeParameters[0] = versionString;
            // The boolean reply is unboxed as returned, so success or failure is decided wholly by
            // the hidden parser.
            bool result = ((bool)(m_privateType.InvokeStatic("TryParse", argumentTypes, invokeParameters)));
            // The out value is read back from the array after the call; it is cast, not wrapped,
            // since Version is exposed directly.
            version = ((Version)(invokeParameters[1]));
            // The caller reads the returned flag before relying on the out value.
            return result;
        }
        
        /// <summary>
        /// Calls the hidden operator by its metadata name op_Equality, with both argument types
        /// listed so the two-parameter overload matches.
        /// </summary>
        [SpecialNameAttribute()]
        [ShadowingAttribute("op_Equality@2")]
        public static bool op_Equality(Version first, Version second) {
            System.Type[] argumentTypes = new System.Type[2];
            object[] invokeParameters = new object[2];
            argumentTypes[0] = typeof(Version);
            argumentTypes[1] = typeof(Version);
            invokeParameters[0] = first;
            invokeParameters[1] = second;
            // Both arguments go through unchanged, so null handling is that of the hidden
            // operator.
            return ((bool)(m_privateType.InvokeStatic("op_Equality", argumentTypes, invokeParameters)));
        }
        
        [SpecialNameAttribute()]
        [ShadowingAttribute("op_GreaterThan@2")]
        public static bool op_GreaterThan(Version first, Version second) {
            System.Type[] argumentTypes = new System.Type[2];
            object[] invokeParameters = new object[2];
            argumentTypes[0] = typeof(Version);
            argumentTypes[1] = typeof(Version);
            invokeParameters[0] = first;
            invokeParameters[1] = second;
            // Ordering follows the hidden CompareTo logic, not any check done in this wrapper.
            return ((bool)(m_privateType.InvokeStatic("op_GreaterThan", argumentTypes, invokeParameters)));
        }
        
        [SpecialNameAttribute()]
        [ShadowingAttribute("op_GreaterThanOrEqual@2")]
        public static bool op_GreaterThanOrEqual(Version first, Version second) {
            System.Type[] argumentTypes = new System.Type[2];
            object[] invokeParameters = new object[2];
            argumentTypes[0] = typeof(Version);
            argumentTypes[1] = typeof(Version);
            invokeParameters[0] = first;
            invokeParameters[1] = second;
            return ((bool)(m_privateType.InvokeStatic("op_GreaterThanOrEqual", argumentTypes, invokeParameters)));
        }
        
        /// <summary>
        /// Inequality is forwarded on its own rather than computed as the negation of op_Equality,
        /// so it reflects whatever the hidden operator returns.
        /// </summary>
        [SpecialNameAttribute()]
        [ShadowingAttribute("op_Inequality@2")]
        public static bool op_Inequality(Version first, Version second) {
            System.Type[] argumentTypes = new System.Type[2];
            object[] invokeParameters = new object[2];
            argumentTypes[0] = typeof(Version);
            argumentTypes[1] = typeof(Version);
            invokeParameters[0] = first;
            invokeParameters[1] = second;
            return ((bool)(m_privateType.InvokeStatic("op_Inequality", argumentTypes, invokeParameters)));
        }
        
        /// <summary>
        /// The four ordering operators share one pattern: both values are passed through and the
        /// hidden operator's bool is returned.
        /// </summary>
        [SpecialNameAttribute()]
        [ShadowingAttribute("op_LessThan@2")]
        public static bool op_LessThan(Version first, Version second) {
            System.Type[] argumentTypes = new System.Type[2];
            object[] invokeParameters = new object[2];
            argumentTypes[0] = typeof(Version);
            argumentTypes[1] = typeof(Version);
            invokeParameters[0] = first;
            invokeParameters[1] = second;
            return ((bool)(m_privateType.InvokeStatic("op_LessThan", argumentTypes, invokeParameters)));
        }
        
        [SpecialNameAttribute()]
        [ShadowingAttribute("op_LessThanOrEqual@2")]
        public static bool op_LessThanOrEqual(Version first, Version second) {
            System.Type[] argumentTypes = new System.Type[2];
            object[] invokeParameters = new object[2];
            argumentTypes[0] = typeof(Version);
            argumentTypes[1] = typeof(Version);
            invokeParameters[0] = first;
            invokeParameters[1] = second;
            return ((bool)(m_privateType.InvokeStatic("op_LessThanOrEqual", argumentTypes, invokeParameters)));
        }
        
        /// <summary>
        /// Forwards to the target's CompareTo; by the IComparable contract a negative reply means
        /// the target sorts before other, zero means equal order.
        /// </summary>
        [ShadowingAttribute("CompareTo@1")]
        public int CompareTo(Version other) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] invokeParameters = new object[1];
            argumentTypes[0] = typeof(Version);
            invokeParameters[0] = other;
            return ((int)(m_privateObject.Invoke("CompareTo", argumentTypes, invokeParameters)));
        }
        
        /// <summary>
        /// The comparer form of Equals is invoked on the wrapped target but receives both values,
        /// so the outcome depends only on the hidden method.
        /// </summary>
        [ShadowingAttribute("Equals@2")]
        public bool Equals(Version x, Version y) {
            System.Type[] argumentTypes = new System.Type[2];
            object[] invokeParameters = new object[2];
            argumentTypes[0] = typeof(Version);
            argumentTypes[1] = typeof(Version);
            invokeParameters[0] = x;
            invokeParameters[1] = y;
            // The two argument types pick the two-parameter Equals overload instead of
            // Equals(Version) or Equals(object).
            return ((bool)(m_privateObject.Invoke("Equals", argumentTypes, invokeParameters)));
        }
        
        /// <summary>
        /// Compares the target with one Version; the typed argument selects the IEquatable overload
        /// at lookup.
        /// </summary>
        [ShadowingAttribute("Equals@1")]
        public bool Equals(Version other) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] invokeParameters = new object[1];
            argumentTypes[0] = typeof(Version);
            invokeParameters[0] = other;
            return ((bool)(m_privateObject.Invoke("Equals", argumentTypes, invokeParameters)));
        }
        
        /// <summary>
        /// Shares the Equals@1 tag with the typed overload; the object argument type keeps the two
        /// apart at lookup.
        /// </summary>
        [ShadowingAttribute("Equals@1")]
        public override bool Equals(object obj) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] invokeParameters = new object[1];
            argumentTypes[0] = typeof(object);
            // A shadow argument is unwrapped to its target first, so comparing two accessors
            // compares the hidden objects, not the wrappers.
            invokeParameters[0] = ((obj is BaseShadow) ? ((BaseShadow)obj).Target : obj);
            // The object-typed argument selects the hidden Equals(object) override.
            return ((bool)(m_privateObject.Invoke("Equals", argumentTypes, invokeParameters)));
        }
        
        /// <summary>
        /// Comparer form of GetHashCode; the argument type Version keeps it apart from the
        /// parameterless override below.
        /// </summary>
        [ShadowingAttribute("GetHashCode@1")]
        public int GetHashCode(Version obj) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] invokeParameters = new object[1];
            argumentTypes[0] = typeof(Version);
            invokeParameters[0] = obj;
            return ((int)(m_privateObject.Invoke("GetHashCode", argumentTypes, invokeParameters)));
        }
        
        /// <summary>
        /// Returns the target's hash, so an accessor placed in a hashed collection hashes the same
        /// way as the hidden object it wraps.
        /// </summary>
        [ShadowingAttribute("GetHashCode@0")]
        public override int GetHashCode() {
            System.Type[] argumentTypes = new System.Type[0];
            object[] invokeParameters = new object[0];
            return ((int)(m_privateObject.Invoke("GetHashCode", argumentTypes, invokeParameters)));
        }
        
        /// <summary>
        /// Returns the hidden ToString text, which is what appears when a test prints or asserts on
        /// the accessor.
        /// </summary>
        [ShadowingAttribute("ToString@0")]
        public override string ToString() {
            System.Type[] argumentTypes = new System.Type[0];
            object[] invokeParameters = new object[0];
            return ((string)(m_privateObject.Invoke("ToString", argumentTypes, invokeParameters)));
        }
    }
}
