/*
 * Lets test code read and write the non-public members of AddLicenseParameter through reflection.
 * The static constructor resolves the target type once into m_privateType. An accessor wraps one
 * real instance in a PrivateObject, made either by AttachShadow or by the constructor. Every
 * property getter and setter then forwards by name to the matching get_ or set_ method on that
 * instance and casts the boxed result back. Because binding happens at run time, renaming or
 * retyping a target member still compiles here and only fails when a test calls it.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    
    
    [ShadowingAttribute("MIVEZA.License.Core.HelpClasses.AddLicenseParameter")]
    public class AddLicenseParameter_Accessor : BaseShadow {
        
        /// <summary>
        /// Shared by every accessor instance. It holds the resolved target type that AttachShadow
        /// binds against and that ShadowedType hands out.
        /// </summary>
        protected static PrivateType m_privateType;
        
        /// <summary>
        /// Runs once, before the class is first used. The type is located by the full assembly
        /// name, including version and null public key token, so a build with a different identity
        /// does not resolve. If this constructor throws, every later use of the class fails with
        /// TypeInitializationException.
        /// </summary>
        static AddLicenseParameter_Accessor() {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.HelpClasses.AddLicenseParameter");
        }
        
        /// <summary>
        /// Passes the wrapped object to BaseShadow, whose m_privateObject every instance member
        /// below invokes through. The wrapped object must be an instance of the shadowed type, or
        /// the by-name calls find no member.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="This is a shadow class constructor.")]
        public AddLicenseParameter_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// Wraps an existing object with m_privateType so that member lookups run against the
        /// shadowed type. Use it for an instance the code under test already created.
        /// </summary>
        public static AddLicenseParameter_Accessor AttachShadow(Object b) {
            return new AddLicenseParameter_Accessor(new PrivateObject(b, m_privateType));
        }
        
        /// <summary>
        /// The number after @ is how many arguments the forwarded call passes, here none.
        /// </summary>
        [ShadowingAttribute("ToString@0")]
        public override string ToString() {
            Type[] argTypes = new Type[0];
            object[] argValues = new object[0];
            // Calls the target's own ToString, so tests see its text rather than the accessor's
            // type name.
            return ((string)(this.m_privateObject.Invoke("ToString", argTypes, argValues)));
        }
        
        [ShadowingAttribute("AxisCount")]
        public int AxisCount {
            [ShadowingAttribute("get_AxisCount@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                // The cast unboxes. If the target property ever returns another numeric type, this
                // throws InvalidCastException instead of converting.
                return ((int)(this.m_privateObject.Invoke("get_AxisCount", argTypes, argValues)));
            }
            [ShadowingAttribute("set_AxisCount@1")]
            set {
                // argTypes tells reflection which set_AxisCount signature to bind, and argValues
                // carries the boxed value in the same slot.
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                argTypes[0] = typeof(int);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_AxisCount", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("ChannelCount")]
        public int ChannelCount {
            [ShadowingAttribute("get_ChannelCount@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                // Same forwarding as AxisCount: the value crosses as a boxed int in both
                // directions.
                return ((int)(this.m_privateObject.Invoke("get_ChannelCount", argTypes, argValues)));
            }
            [ShadowingAttribute("set_ChannelCount@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                argTypes[0] = typeof(int);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_ChannelCount", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("Count")]
        public int Count {
            [ShadowingAttribute("get_Count@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                return ((int)(this.m_privateObject.Invoke("get_Count", argTypes, argValues)));
            }
            [ShadowingAttribute("set_Count@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                argTypes[0] = typeof(int);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_Count", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("LicenseFileHash")]
        public int LicenseFileHash {
            [ShadowingAttribute("get_LicenseFileHash@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                // LicenseFileHash is typed int on this side, so the target's accessor must take
                // and return exactly Int32 for the unboxing cast and the setter binding to
                // succeed.
                return ((int)(this.m_privateObject.Invoke("get_LicenseFileHash", argTypes, argValues)));
            }
            [ShadowingAttribute("set_LicenseFileHash@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                argTypes[0] = typeof(int);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_LicenseFileHash", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("LicenseIdent")]
        public string LicenseIdent {
            [ShadowingAttribute("get_LicenseIdent@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                // A null returned by the target casts to a null string without error. In the int
                // properties above, a null result would throw on unboxing instead.
                return ((string)(this.m_privateObject.Invoke("get_LicenseIdent", argTypes, argValues)));
            }
            [ShadowingAttribute("set_LicenseIdent@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                argTypes[0] = typeof(string);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_LicenseIdent", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("ProductKey")]
        public uint ProductKey {
            [ShadowingAttribute("get_ProductKey@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                return ((uint)(this.m_privateObject.Invoke("get_ProductKey", argTypes, argValues)));
            }
            [ShadowingAttribute("set_ProductKey@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                // typeof(uint) must match the setter's declared parameter. The setter is chosen
                // from these types, not from the runtime type of value.
                argTypes[0] = typeof(uint);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_ProductKey", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("Type")]
        public string Type {
            [ShadowingAttribute("get_Type@0")]
            get {
                // Inside this class, Type[] still means System.Type. A name used as a type only
                // looks at nested types, not at this string property of the same name.
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                return ((string)(this.m_privateObject.Invoke("get_Type", argTypes, argValues)));
            }
            [ShadowingAttribute("set_Type@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                argTypes[0] = typeof(string);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_Type", argTypes, argValues);
            }
        }
        
        [ShadowingAttribute("Version")]
        public string Version {
            [ShadowingAttribute("get_Version@0")]
            get {
                Type[] argTypes = new Type[0];
                object[] argValues = new object[0];
                return ((string)(this.m_privateObject.Invoke("get_Version", argTypes, argValues)));
            }
            [ShadowingAttribute("set_Version@1")]
            set {
                Type[] argTypes = new Type[1];
                object[] argValues = new object[1];
                argTypes[0] = typeof(string);
                argValues[0] = value;
                this.m_privateObject.Invoke("set_Version", argTypes, argValues);
            }
        }
    }
}
