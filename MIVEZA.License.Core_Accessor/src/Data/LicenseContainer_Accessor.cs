/*
 * Lets test code reach members of the LicenseContainer type in MIVEZA.License.Core through MSTest
 * reflection helpers instead of direct calls. A static PrivateType, built once from an assembly
 * name and a type name, serves for wrapping existing objects and for static lookups. Each accessor
 * instance holds a PrivateObject (m_privateObject, from BaseShadow) around one target container.
 * Every wrapped method and property packs its parameters into a Type array and an object array of
 * equal length and calls Invoke with the member's name, so properties go through their get_ and
 * set_ methods. Results come back as object and are cast to the declared type; two fields are read
 * directly with GetField.
 */
namespace MIVEZA.License.Core.Data {
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using MIVEZA.License.Core.Results;
    using MIVEZA.License.Core.HelpClasses;
    using System.Collections.Generic;
    
    
    /// <summary>
    ///Accessor for LicenseContainer
    ///</summary>
    [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("MIVEZA.License.Core.Data.LicenseContainer")]
    public class LicenseContainer_Accessor : Microsoft.VisualStudio.TestTools.UnitTesting.BaseShadow, System.IDisposable {
        
        /// <summary>
        /// Caches Metadata information for type ''MIVEZA.License.Core.Data.LicenseContainer_Accessor''.
        /// </summary>
        protected static Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType m_privateType;
        
        /// <summary>
        /// Initializes static members of the prxoy class  for ''MIVEZA.License.Core.Data.LicenseContainer_Accessor''.
        /// </summary>
        static LicenseContainer_Accessor() {
            // Runs once, before the first static access or instance creation; if the named
            // assembly or type cannot be loaded, the exception surfaces as a
            // TypeInitializationException on every later use of this class.
            m_privateType = new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Data.LicenseContainer");
        }
        
        /// <summary>
        /// Initializes the proxy.
        /// </summary>
        /// <param name="target">
        /// The <see cref="Microsoft::VisualStudio::TestTools::UnitTesting::PrivateObject" qualify="global"/> that represents the private object accessed through this wrapper class.
        /// </param>
        public LicenseContainer_Accessor(Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject target) : 
                base(target) {
        }
        
        /// <summary>
        /// Hands tests the cached PrivateType so they can reach static members of the target that
        /// have no wrapper here.
        /// </summary>
        public static Microsoft.VisualStudio.TestTools.UnitTesting.PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// Initialize the prox
        /// </summary>
        /// <param name="target">
        /// The <see cref="object"/> that represents the private object accessed through this wrapper class.
        /// </param>
        /// <remarks>
        /// Use this signature if <see cref="PrivateObject"/> is not available.
        /// </remarks>
        public static LicenseContainer_Accessor AttachShadow(object target) {
            // Wraps an already-built container rather than creating one, so a test can inspect an
            // object produced by the code under test.
            return new LicenseContainer_Accessor(new Microsoft.VisualStudio.TestTools.UnitTesting.PrivateObject(target, m_privateType));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("SerialNumber")]
        public string SerialNumber {
            // The number after @ equals the count of arguments the wrapper passes: zero for a
            // getter, one for a setter.
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_SerialNumber@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] arguments = new object[0];
                // The member name is a plain string, so renaming the target accessor breaks this
                // call at run time, not at build time.
                return ((string)(this.m_privateObject.Invoke("get_SerialNumber", argumentTypes, arguments)));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("CmBoxInfo")]
        public CodeMeter.CmBoxInfo CmBoxInfo {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_CmBoxInfo@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] arguments = new object[0];
                // Reads through the property getter, unlike _cmBox further down, which reads the
                // stored field without running any getter.
                return ((CodeMeter.CmBoxInfo)(this.m_privateObject.Invoke("get_CmBoxInfo", argumentTypes, arguments)));
            }
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("ToString@0")]
        public override string ToString() {
            System.Type[] argumentTypes = new System.Type[0];
            object[] arguments = new object[0];
            // Overrides the accessor's own ToString, so printing the accessor in test output shows
            // the container's text rather than the accessor's type name.
            return ((string)(this.m_privateObject.Invoke("ToString", argumentTypes, arguments)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Dispose@0")]
        public void Dispose() {
            System.Type[] argumentTypes = new System.Type[0];
            object[] arguments = new object[0];
            // Disposing the accessor disposes the wrapped container, so a using block around the
            // accessor releases the target as well.
            this.m_privateObject.Invoke("Dispose", argumentTypes, arguments);
        }
        
        /// <summary>
        /// With [Optional] and no default value, C# lets a caller omit the argument and passes
        /// null, which is then forwarded to the target.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("GetLicenses@1")]
        public MIVEZA.License.Core.Results.GetLicensesResult GetLicenses([Optional()] MIVEZA.License.Core.HelpClasses.GetLicenseParameters licenseParameters) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] arguments = new object[1];
            argumentTypes[0] = typeof(MIVEZA.License.Core.HelpClasses.GetLicenseParameters);
            arguments[0] = licenseParameters;
            // The explicit typeof entry lets Invoke pick the one-parameter overload even when the
            // argument is null and carries no runtime type.
            return ((MIVEZA.License.Core.Results.GetLicensesResult)(this.m_privateObject.Invoke("GetLicenses", argumentTypes, arguments)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("GetTime@0")]
        public System.DateTime GetTime() {
            System.Type[] argumentTypes = new System.Type[0];
            object[] arguments = new object[0];
            // The cast is an unboxing of DateTime, so it needs a boxed DateTime; a null result
            // would throw NullReferenceException here.
            return ((System.DateTime)(this.m_privateObject.Invoke("GetTime", argumentTypes, arguments)));
        }
        
        /// <summary>
        /// Omitted [Optional] arguments arrive as their default values, and all three are always
        /// forwarded, so defaults declared by the target are bypassed: Identify() sends the
        /// blink-color value 0, blinkCount 0 and interval 0.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Identify@3")]
        public MIVEZA.License.Core.Results.Result Identify([Optional()] LicenseContainerBlinkColor color, [Optional()] int blinkCount, [Optional()] int interval) {
            System.Type[] argumentTypes = new System.Type[3];
            object[] arguments = new object[3];
            argumentTypes[0] = typeof(LicenseContainerBlinkColor);
            arguments[0] = color;
            argumentTypes[1] = typeof(int);
            arguments[1] = blinkCount;
            argumentTypes[2] = typeof(int);
            arguments[2] = interval;
            return ((MIVEZA.License.Core.Results.Result)(this.m_privateObject.Invoke("Identify", argumentTypes, arguments)));
        }
        
        /// <summary>
        /// Same argument packing as Identify; the return type is Result, so the wrapper only waits
        /// for Invoke to return and has nothing to await.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("IdentifyAsync@3")]
        public MIVEZA.License.Core.Results.Result IdentifyAsync([Optional()] LicenseContainerBlinkColor color, [Optional()] int blinkCount, [Optional()] int interval) {
            System.Type[] argumentTypes = new System.Type[3];
            object[] arguments = new object[3];
            argumentTypes[0] = typeof(LicenseContainerBlinkColor);
            arguments[0] = color;
            argumentTypes[1] = typeof(int);
            arguments[1] = blinkCount;
            argumentTypes[2] = typeof(int);
            arguments[2] = interval;
            return ((MIVEZA.License.Core.Results.Result)(this.m_privateObject.Invoke("IdentifyAsync", argumentTypes, arguments)));
        }
        
        /// <summary>
        /// The path goes to the target unchanged; this wrapper does not check it for null,
        /// emptiness or existence.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("LoadUpdateFile@1")]
        public MIVEZA.License.Core.Results.Result LoadUpdateFile(string filePath) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] arguments = new object[1];
            argumentTypes[0] = typeof(string);
            arguments[0] = filePath;
            return ((MIVEZA.License.Core.Results.Result)(this.m_privateObject.Invoke("LoadUpdateFile", argumentTypes, arguments)));
        }
        
        /// <summary>
        /// Same shape as LoadUpdateFile: one string argument is forwarded as given and the target's
        /// Result is returned unchanged.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("SaveContextFile@1")]
        public MIVEZA.License.Core.Results.Result SaveContextFile(string filePath) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] arguments = new object[1];
            argumentTypes[0] = typeof(string);
            arguments[0] = filePath;
            return ((MIVEZA.License.Core.Results.Result)(this.m_privateObject.Invoke("SaveContextFile", argumentTypes, arguments)));
        }
        
        /// <summary>
        /// The second parameter uses the SetLicenseParameters type from the MIVEZA.License.Core
        /// namespace, the same type that SetLicenseParameters_Accessor loads.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("SetLicenses@2")]
        public MIVEZA.License.Core.Results.Result SetLicenses(System.Collections.Generic.List<LicenseData> licenseDatas, MIVEZA.License.Core.SetLicenseParameters licenseParameters) {
            System.Type[] argumentTypes = new System.Type[2];
            object[] arguments = new object[2];
            // Both entries in argumentTypes must match the target's parameter types exactly for
            // Invoke to find the method; null values still resolve because the types are given
            // here.
            argumentTypes[0] = typeof(System.Collections.Generic.List<LicenseData>);
            arguments[0] = licenseDatas;
            argumentTypes[1] = typeof(MIVEZA.License.Core.SetLicenseParameters);
            arguments[1] = licenseParameters;
            return ((MIVEZA.License.Core.Results.Result)(this.m_privateObject.Invoke("SetLicenses", argumentTypes, arguments)));
        }
        
        /// <summary>
        /// An omitted argument sends the LicenseContainerType member whose value is 0, not any
        /// default the target declares.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("SetContainerType@1")]
        public void SetContainerType([Optional()] LicenseContainerType containerType) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] arguments = new object[1];
            argumentTypes[0] = typeof(LicenseContainerType);
            arguments[0] = containerType;
            this.m_privateObject.Invoke("SetContainerType", argumentTypes, arguments);
        }
        
        /// <summary>
        /// Invoke's return value is discarded; any effect of this call has to be checked through
        /// properties such as SoftwareLicenseFirmCode.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("SetSoftwareLicenseFirmCode@0")]
        public void SetSoftwareLicenseFirmCode() {
            System.Type[] argumentTypes = new System.Type[0];
            object[] arguments = new object[0];
            this.m_privateObject.Invoke("SetSoftwareLicenseFirmCode", argumentTypes, arguments);
        }
        
        /// <summary>
        /// Returns nothing, so a test observes its effect by reading Name before and after the
        /// call.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("AddBoxNameToContainerName@0")]
        public void AddBoxNameToContainerName() {
            System.Type[] argumentTypes = new System.Type[0];
            object[] arguments = new object[0];
            this.m_privateObject.Invoke("AddBoxNameToContainerName", argumentTypes, arguments);
        }
        
        /// <summary>
        /// Takes a FileInfo instead of a path string; a null FileInfo still resolves to this
        /// overload because its type is given explicitly.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("LoadSerialNumberFromFile@1")]
        public string LoadSerialNumberFromFile(System.IO.FileInfo fileInfo) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] arguments = new object[1];
            argumentTypes[0] = typeof(System.IO.FileInfo);
            arguments[0] = fileInfo;
            return ((string)(this.m_privateObject.Invoke("LoadSerialNumberFromFile", argumentTypes, arguments)));
        }
        
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("SoftwareLicenseFirmCode")]
        public uint SoftwareLicenseFirmCode {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_SoftwareLicenseFirmCode@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] arguments = new object[0];
                // Unboxing needs a boxed uint exactly; an int boxed by the target would make this
                // cast throw InvalidCastException.
                return ((uint)(this.m_privateObject.Invoke("get_SoftwareLicenseFirmCode", argumentTypes, arguments)));
            }
            // Because the wrapper's parameter is uint, C# converts a constant such as 5 at the
            // call site, so the boxed value matches typeof(uint).
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_SoftwareLicenseFirmCode@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(uint);
                arguments[0] = value;
                this.m_privateObject.Invoke("set_SoftwareLicenseFirmCode", argumentTypes, arguments);
            }
        }
        
        /// <summary>
        /// Name is both read and written, so a test can set a name and then check how
        /// AddBoxNameToContainerName alters it.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Name")]
        public string Name {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Name@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] arguments = new object[0];
                return ((string)(this.m_privateObject.Invoke("get_Name", argumentTypes, arguments)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_Name@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(string);
                arguments[0] = value;
                this.m_privateObject.Invoke("set_Name", argumentTypes, arguments);
            }
        }
        
        /// <summary>
        /// Enum values are boxed as LicenseContainerSource; a test can pass a value such as Online
        /// taken from LicenseContainerSource_Accessor.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Source")]
        public LicenseContainerSource Source {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Source@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] arguments = new object[0];
                return ((LicenseContainerSource)(this.m_privateObject.Invoke("get_Source", argumentTypes, arguments)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_Source@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(LicenseContainerSource);
                arguments[0] = value;
                this.m_privateObject.Invoke("set_Source", argumentTypes, arguments);
            }
        }
        
        /// <summary>
        /// Inside this class the simple name Type refers to this property, which is why every
        /// argument array here is declared as System.Type.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("Type")]
        public LicenseContainerType Type {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_Type@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] arguments = new object[0];
                return ((LicenseContainerType)(this.m_privateObject.Invoke("get_Type", argumentTypes, arguments)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_Type@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(LicenseContainerType);
                arguments[0] = value;
                this.m_privateObject.Invoke("set_Type", argumentTypes, arguments);
            }
        }
        
        /// <summary>
        /// Likewise, the property named FileInfo hides the type name, so the code spells out
        /// System.IO.FileInfo.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("FileInfo")]
        public System.IO.FileInfo FileInfo {
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("get_FileInfo@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] arguments = new object[0];
                return ((System.IO.FileInfo)(this.m_privateObject.Invoke("get_FileInfo", argumentTypes, arguments)));
            }
            [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("set_FileInfo@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(System.IO.FileInfo);
                arguments[0] = value;
                this.m_privateObject.Invoke("set_FileInfo", argumentTypes, arguments);
            }
        }
        
        /// <summary>
        /// Exposes only a getter, so tests can read the stored field but cannot replace it through
        /// this accessor.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("_cmBox")]
        public CodeMeter.CmBoxInfo _cmBox {
            get {
                return ((CodeMeter.CmBoxInfo)(this.m_privateObject.GetField("_cmBox")));
            }
        }
        
        /// <summary>
        /// Reads the private field directly, independent of anything LoadSerialNumberFromFile
        /// returns.
        /// </summary>
        [Microsoft.VisualStudio.TestTools.UnitTesting.ShadowingAttribute("_fileSerialNumber")]
        public string _fileSerialNumber {
            get {
                return ((string)(this.m_privateObject.GetField("_fileSerialNumber")));
            }
        }
    }
}
