/*
 * Exposes the members of LicenseManager, including private fields, static members and explicit
 * interface implementations, to test code by forwarding each call through reflection. The static
 * constructor binds m_privateType to the shadowed type once. Static members then go through
 * PrivateType.InvokeStatic, GetStaticField and SetStaticField, while instance members go through
 * the PrivateObject held by BaseShadow, which is built either by the caller or by AttachShadow.
 * Every forwarding member fills a parameter-type array and an argument array in the shadowed
 * signature's order, invokes the member by name, and casts the returned object to the declared
 * return type. Where a parameter or field value can be a shadow, it is unwrapped to its Target
 * before it reaches the shadowed code.
 */
namespace MIVEZA.License.Core
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Runtime.InteropServices;
    using MIVEZA.License.Core;
    using MIVEZA.License.Core.Data;
    using MIVEZA.License.Core.HelpClasses;
    using MIVEZA.License.Core.Results;
    using VALVINOR.TechnologyGuarding.Interfaces;
    using VALVINOR.TechnologyGuarding.Interfaces.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    /// ShadowingAttribute records the full name of the type this class stands in for, and each
    /// member below carries the same attribute naming its shadowed member. In every member here,
    /// the number after the @ equals that member's parameter count. The class implements
    /// IMfcLicenseManager_Accessor and ILicenseManager so tests can call it through those
    /// interfaces, and each interface member forwards to the matching member of the wrapped
    /// LicenseManager.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.LicenseManager")]
    public class LicenseManager_Accessor: BaseShadow, IMfcLicenseManager_Accessor, ILicenseManager
    {

        #region Class variables

        /// <summary>
        /// Shared by all instances and all static members. It identifies the shadowed type for
        /// static calls and is also handed to every PrivateObject that AttachShadow builds, so it
        /// must be set before either is used; the static constructor sets it before any member can
        /// run.
        /// </summary>
        protected static PrivateType m_privateType;
        #endregion

        #region Class constructor

        static LicenseManager_Accessor()
        {
            // The assembly is resolved by its display name and the type by its full name, so the
            // string must name an assembly that the test run can load, with matching name, culture
            // and key token.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.LicenseManager");
        }
        #endregion

        #region Private constructor

        /// <summary>
        /// Wraps a PrivateObject built elsewhere. The instance members below call m_privateObject,
        /// which BaseShadow keeps from this argument, so every instance name lookup runs against
        /// whatever object and type that PrivateObject describes.
        /// </summary>
        public LicenseManager_Accessor(PrivateObject b) : 
                base(b)
        {
        }
        #endregion

        #region ShadowedType property

        /// <summary>
        /// Gives callers the same PrivateType used internally, so they can reach static members of
        /// LicenseManager that have no wrapper here.
        /// </summary>
        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }
        #endregion

        #region AttachShadow method

        ///<summary>A static method that returns an instance of this class.</summary>
        ///<param name="b">The instance of the shadowed type for which the shadow will be created.</param>
        public static LicenseManager_Accessor AttachShadow(object b)
        {
            // Pairs the given object with the shared m_privateType, so member lookups on it are
            // resolved against LicenseManager rather than against whatever runtime type the object
            // reports.
            return new LicenseManager_Accessor(new PrivateObject(b, m_privateType));
        }
        #endregion

        #region Singleton property

        /// <summary>
        /// Calls the shadowed property's getter by its accessor name, so any code inside
        /// get_Singleton runs. The _instance and Instance members below differ: they read static
        /// fields directly, and no getter code runs.
        /// </summary>
        [ShadowingAttribute("Singleton")]
        public static LicenseManager Singleton
        {
            [ShadowingAttribute("get_Singleton@0")]
            get
            {
                // Empty arrays select the parameterless get_Singleton. InvokeStatic uses the type
                // array together with the name to choose among members that share that name.
                Type[] paramTypes = new Type[0];
                object[] arguments = new object[0];
                object result = m_privateType.InvokeStatic("get_Singleton", paramTypes, arguments);

                // This is a reference cast, so a null result comes back as null rather than
                // throwing, while an object of another type throws InvalidCastException.
                return ((LicenseManager)(result));
            }
        }
        #endregion

        #region InstalledLicenseFolder property

        /// <summary>
        /// Both accessors go through the shadowed get_ and set_ methods, so any code in them runs.
        /// The _installedLicenseFolder member further down touches the same kind of static state
        /// without running that code.
        /// </summary>
        [ShadowingAttribute("InstalledLicenseFolder")]
        public static string InstalledLicenseFolder
        {
            [ShadowingAttribute("get_InstalledLicenseFolder@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] arguments = new object[0];
                // Static member: it is invoked on the type through PrivateType and needs no
                // LicenseManager instance or attached shadow.
                object result = m_privateType.InvokeStatic("get_InstalledLicenseFolder", paramTypes, arguments);

                return ((string)(result));
            }
            [ShadowingAttribute("set_InstalledLicenseFolder@1")]
            set
            {
                // One slot each. The string entry selects the single-argument setter even when
                // value is null, because a null argument carries no type of its own for the lookup
                // to use.
                Type[] paramTypes = new Type[1];
                object[] arguments = new object[1];
                paramTypes[0] = typeof(string);
                arguments[0] = value;
                m_privateType.InvokeStatic("set_InstalledLicenseFolder", paramTypes, arguments);
            }
        }
        #endregion

        #region ErrorList property

        /// <summary>
        /// Instance member: it is forwarded through the wrapped object, not the PrivateType, so it
        /// reflects the state of the particular LicenseManager this shadow wraps.
        /// </summary>
        [ShadowingAttribute("ErrorList")]
        public System.Collections.ObjectModel.ReadOnlyCollection<System.Exception> ErrorList
        {
            [ShadowingAttribute("get_ErrorList@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] arguments = new object[0];
                object result = m_privateObject.Invoke("get_ErrorList", paramTypes, arguments);

                // This wrapper makes no copy; the caller gets exactly the object the shadowed
                // getter returned. The cast throws InvalidCastException if that object is not a
                // ReadOnlyCollection<Exception>.
                return ((System.Collections.ObjectModel.ReadOnlyCollection<System.Exception>)(result));
            }
        }
        #endregion

        #region FlatInstalledLicenses property

        /// <summary>
        /// Goes through the shadowed getter. The _flatInstalledLicenses member below reads the
        /// private field directly instead.
        /// </summary>
        [ShadowingAttribute("FlatInstalledLicenses")]
        public System.Collections.Generic.IEnumerable<LicenseData> FlatInstalledLicenses
        {
            [ShadowingAttribute("get_FlatInstalledLicenses@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] arguments = new object[0];
                object result = m_privateObject.Invoke("get_FlatInstalledLicenses", paramTypes, arguments);

                return ((System.Collections.Generic.IEnumerable<LicenseData>)(result));
            }
        }
        #endregion

        #region InstalledLicenses property

        /// <summary>
        /// Goes through the shadowed getter. Compare _installedLicenses below, which gives the
        /// underlying List itself.
        /// </summary>
        [ShadowingAttribute("InstalledLicenses")]
        public ReadOnlyCollection<LicenseData> InstalledLicenses
        {
            [ShadowingAttribute("get_InstalledLicenses@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] arguments = new object[0];
                object result = m_privateObject.Invoke("get_InstalledLicenses", paramTypes, arguments);

                return ((ReadOnlyCollection<LicenseData>)(result));
            }
        }
        #endregion

        #region AddLicenseByIdent method

        /// <summary>
        /// The Optional attribute lets C# callers omit count and version. In that case 0 and null
        /// are sent explicitly by the reflective call, so any default value declared on the
        /// shadowed method is not applied.
        /// </summary>
        [ShadowingAttribute("AddLicenseByIdent@4")]
        public bool AddLicenseByIdent(
                    int licenseFileHash, 
                    string licenseIdent, 
            [OptionalAttribute()] int count, 
            [OptionalAttribute()] string version)
        {
            // The four types must match the shadowed signature exactly and in order (int, string,
            // int, string); otherwise the name-plus-signature lookup in Invoke finds no member.
            Type[] paramTypes = new Type[4];
            object[] arguments = new object[4];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(int);
            paramTypes[3] = typeof(string);
            arguments[0] = licenseFileHash;
            arguments[1] = licenseIdent;
            // Value-type arguments are boxed into the object array. An omitted count therefore
            // arrives as a boxed 0, not as a missing value.
            arguments[2] = count;
            arguments[3] = version;
            // Resolves AddLicenseByIdent by its name and the type array, then calls it on the
            // wrapped LicenseManager with the argument array.
            object result = m_privateObject.Invoke("AddLicenseByIdent", paramTypes, arguments);

            // Unboxing to bool: if the shadowed method ever returned null, this cast would throw
            // NullReferenceException. The same holds for every bool and int result below.
            return ((bool)(result));
        }
        #endregion

        #region AddLicenseByLibraryName method

        /// <summary>
        /// Same shape as AddLicenseByIdent, with name in place of licenseIdent. Omitted count and
        /// version arrive as 0 and null.
        /// </summary>
        [ShadowingAttribute("AddLicenseByLibraryName@4")]
        public bool AddLicenseByLibraryName(
                    int licenseFileHash, 
                    string name, 
            [OptionalAttribute()] int count, 
            [OptionalAttribute()] string version)
        {
            Type[] paramTypes = new Type[4];
            object[] arguments = new object[4];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(int);
            paramTypes[3] = typeof(string);
            arguments[0] = licenseFileHash;
            arguments[1] = name;
            arguments[2] = count;
            arguments[3] = version;
            object result = m_privateObject.Invoke("AddLicenseByLibraryName", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region AddLicenseByOrderNumber method

        /// <summary>
        /// Here count is required and only version is optional, so an omitted version is forwarded
        /// as null.
        /// </summary>
        [ShadowingAttribute("AddLicenseByOrderNumber@4")]
        public bool AddLicenseByOrderNumber(
                    int licenseFileHash, 
                    string orderNumber, 
                    int count, 
            [OptionalAttribute()] string version)
        {
            Type[] paramTypes = new Type[4];
            object[] arguments = new object[4];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(int);
            paramTypes[3] = typeof(string);
            arguments[0] = licenseFileHash;
            arguments[1] = orderNumber;
            arguments[2] = count;
            arguments[3] = version;
            object result = m_privateObject.Invoke("AddLicenseByOrderNumber", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region AddMotionLicense method

        /// <summary>
        /// axisCount is required. When a C# caller omits them, channelCount and count arrive as 0
        /// and version as null. Example: AddMotionLicense(h, "x", 4) sends (h, "x", 4, 0, 0, null).
        /// </summary>
        [ShadowingAttribute("AddMotionLicense@6")]
        public bool AddMotionLicense(
                    int licenseFileHash, 
                    string type, 
                    int axisCount, 
            [OptionalAttribute()] int channelCount, 
            [OptionalAttribute()] int count, 
            [OptionalAttribute()] string version)
        {
            // Three int slots in a row (axisCount, channelCount, count) mean that swapped
            // arguments still match the signature. Their order is checked only by position, never
            // by type.
            Type[] paramTypes = new Type[6];
            object[] arguments = new object[6];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(int);
            paramTypes[3] = typeof(int);
            paramTypes[4] = typeof(int);
            paramTypes[5] = typeof(string);
            arguments[0] = licenseFileHash;
            arguments[1] = type;
            arguments[2] = axisCount;
            arguments[3] = channelCount;
            arguments[4] = count;
            arguments[5] = version;
            object result = m_privateObject.Invoke("AddMotionLicense", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region CheckFolderForLicenseNeed method

        /// <summary>
        /// A null folder is forwarded as is; the typeof(string) entry still selects the overload
        /// although the argument carries no type. The int result is unboxed as returned.
        /// </summary>
        [ShadowingAttribute("CheckFolderForLicenseNeed@1")]
        public int CheckFolderForLicenseNeed(string folder)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            // This type entry selects the public CheckFolderForLicenseNeed. The explicit interface
            // member of the same short name further down is reached only through its full dotted
            // name.
            paramTypes[0] = typeof(string);
            arguments[0] = folder;
            object result = m_privateObject.Invoke("CheckFolderForLicenseNeed", paramTypes, arguments);

            return ((int)(result));
        }
        #endregion

        #region CreateLicenseFile method

        /// <summary>
        /// Parameterless call on the wrapped instance. The int it returns is passed back unchanged
        /// after unboxing.
        /// </summary>
        [ShadowingAttribute("CreateLicenseFile@0")]
        public int CreateLicenseFile()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            object result = m_privateObject.Invoke("CreateLicenseFile", paramTypes, arguments);

            return ((int)(result));
        }
        #endregion

        #region Dispose method

        /// <summary>
        /// Calls the shadowed Dispose by reflection and does no cleanup of its own.
        /// </summary>
        [ShadowingAttribute("Dispose@0")]
        public void Dispose()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            m_privateObject.Invoke("Dispose", paramTypes, arguments);
        }
        #endregion

        #region GetLastError method

        /// <summary>
        /// Forwards to the wrapped instance and returns its string unchanged, null included.
        /// </summary>
        [ShadowingAttribute("GetLastError@0")]
        public string GetLastError()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            object result = m_privateObject.Invoke("GetLastError", paramTypes, arguments);

            return ((string)(result));
        }
        #endregion

        #region GetLicenses method

        /// <summary>
        /// directoryInfo may be omitted, which forwards null. The typeof(DirectoryInfo) entry keeps
        /// the overload lookup working despite the null argument.
        /// </summary>
        [ShadowingAttribute("GetLicenses@1")]
        public ReadOnlyCollection<LicenseData> GetLicenses([OptionalAttribute()] DirectoryInfo directoryInfo)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            paramTypes[0] = typeof(DirectoryInfo);
            arguments[0] = directoryInfo;
            object result = m_privateObject.Invoke("GetLicenses", paramTypes, arguments);

            return ((ReadOnlyCollection<LicenseData>)(result));
        }
        #endregion

        #region InitializeFileSystemWatcher method

        /// <summary>
        /// Together with DeInitializeFileSystemWatcher and FileSystemWatcherOnChanged, this lets a
        /// test set up the watcher, drive change events by hand and tear it down. The
        /// _fileSystemWatcher member below can inspect or replace the watcher in between.
        /// </summary>
        [ShadowingAttribute("InitializeFileSystemWatcher@1")]
        public void InitializeFileSystemWatcher(DirectoryInfo directoryInfo)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            paramTypes[0] = typeof(DirectoryInfo);
            arguments[0] = directoryInfo;
            m_privateObject.Invoke("InitializeFileSystemWatcher", paramTypes, arguments);
        }
        #endregion

        #region SaveLicenseFile method

        /// <summary>
        /// createEmptyFile is optional and is forwarded as false when a C# caller omits it.
        /// </summary>
        [ShadowingAttribute("SaveLicenseFile@3")]
        public bool SaveLicenseFile(
                    int licenseFileHash, 
                    string filePath, 
            [OptionalAttribute()] bool createEmptyFile)
        {
            Type[] paramTypes = new Type[3];
            object[] arguments = new object[3];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(bool);
            arguments[0] = licenseFileHash;
            arguments[1] = filePath;
            // A bool goes into the object array boxed, so the shadowed method receives an explicit
            // false rather than its own default.
            arguments[2] = createEmptyFile;
            object result = m_privateObject.Invoke("SaveLicenseFile", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region AddLicense method

        /// <summary>
        /// Accepts AddLicenseParameter_Accessor and passes on the real object that it wraps.
        /// </summary>
        [ShadowingAttribute("AddLicense@1")]
        public bool AddLicense(AddLicenseParameter_Accessor parameter)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            // The lookup uses the real AddLicenseParameter type, not the accessor type, to match
            // the shadowed signature.
            paramTypes[0] = typeof(AddLicenseParameter);
            // Unwraps the shadow to its Target. A null parameter is forwarded as null, so no
            // member is read from it.
            arguments[0] = ((parameter==null)
                        ? null
                        : parameter.Target);
            object result = m_privateObject.Invoke("AddLicense", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region SetInstalledLicenseFolder method

        /// <summary>
        /// Instance method, separate from the static InstalledLicenseFolder setter above. What each
        /// one changes is decided inside LicenseManager.
        /// </summary>
        [ShadowingAttribute("SetInstalledLicenseFolder@1")]
        public void SetInstalledLicenseFolder(string path)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            paramTypes[0] = typeof(string);
            arguments[0] = path;
            m_privateObject.Invoke("SetInstalledLicenseFolder", paramTypes, arguments);
        }
        #endregion

        #region GetLicensesFromDirectory method

        /// <summary>
        /// Static: runs on the type through InvokeStatic, so it can be called without attaching a
        /// shadow to any instance.
        /// </summary>
        [ShadowingAttribute("GetLicensesFromDirectory@1")]
        public static ReadOnlyCollection<LicenseData> GetLicensesFromDirectory(DirectoryInfo directoryInfo)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            paramTypes[0] = typeof(DirectoryInfo);
            arguments[0] = directoryInfo;
            object result = m_privateType.InvokeStatic("GetLicensesFromDirectory", paramTypes, arguments);

            return ((ReadOnlyCollection<LicenseData>)(result));
        }
        #endregion

        #region Initialize method

        /// <summary>
        /// Static call on the type. It needs no shadow instance, so it can run before Singleton or
        /// AttachShadow is used.
        /// </summary>
        [ShadowingAttribute("Initialize@0")]
        public static void Initialize()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            m_privateType.InvokeStatic("Initialize", paramTypes, arguments);
        }
        #endregion

        #region DeInitializeFileSystemWatcher method

        /// <summary>
        /// Forwards the parameterless teardown to the wrapped instance.
        /// </summary>
        [ShadowingAttribute("DeInitializeFileSystemWatcher@0")]
        public void DeInitializeFileSystemWatcher()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            m_privateObject.Invoke("DeInitializeFileSystemWatcher", paramTypes, arguments);
        }
        #endregion

        #region FileSystemWatcherOnChanged method

        /// <summary>
        /// Lets a test raise the watcher's change handler directly, with a FileSystemEventArgs it
        /// builds itself, instead of waiting for a real file event.
        /// </summary>
        [ShadowingAttribute("FileSystemWatcherOnChanged@2")]
        public void FileSystemWatcherOnChanged(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            Type[] paramTypes = new Type[2];
            object[] arguments = new object[2];
            paramTypes[0] = typeof(object);
            paramTypes[1] = typeof(FileSystemEventArgs);
            // A sender that derives from BaseShadow is unwrapped to its Target, so the handler
            // sees the real object. Any other sender, null included, is forwarded as is.
            arguments[0] = ((sender is BaseShadow)
                        ? ((BaseShadow)(sender)).Target
                        : sender);
            arguments[1] = fileSystemEventArgs;
            m_privateObject.Invoke("FileSystemWatcherOnChanged", paramTypes, arguments);
        }
        #endregion

        #region GetLicensesFromFileSystemWatcherFiles method

        /// <summary>
        /// Parameterless instance call. Its result is cast to ReadOnlyCollection&lt;LicenseData&gt;
        /// without copying.
        /// </summary>
        [ShadowingAttribute("GetLicensesFromFileSystemWatcherFiles@0")]
        public ReadOnlyCollection<LicenseData> GetLicensesFromFileSystemWatcherFiles()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            object result = m_privateObject.Invoke("GetLicensesFromFileSystemWatcherFiles", paramTypes, arguments);

            return ((ReadOnlyCollection<LicenseData>)(result));
        }
        #endregion

        #region AddLicenseByIdentIf method

        /// <summary>
        /// Explicit interface member, reachable only through an IMfcLicenseManager_Accessor
        /// reference. Unlike AddLicenseByIdent, all four parameters are required.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager.AddLicenseByIdentIf@4")]
        bool IMfcLicenseManager_Accessor.AddLicenseByIdentIf(
                    int licenseFileHash, 
                    string licenseIdent, 
                    int count, 
                    string version)
        {
            Type[] paramTypes = new Type[4];
            object[] arguments = new object[4];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(int);
            paramTypes[3] = typeof(string);
            arguments[0] = licenseFileHash;
            arguments[1] = licenseIdent;
            arguments[2] = count;
            arguments[3] = version;
            // C# emits an explicit interface implementation as a private method whose name starts
            // with the interface's full name, so the full dotted name is needed for the lookup.
            object result = m_privateObject.Invoke("MIVEZA.License.Core.IMfcLicenseManager.AddLicenseByIdentIf", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region AddLicenseByLibraryNameIf method

        /// <summary>
        /// Explicit counterpart of AddLicenseByLibraryName. All four arguments are required and are
        /// forwarded in order.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager.AddLicenseByLibraryNameIf@4")]
        bool IMfcLicenseManager_Accessor.AddLicenseByLibraryNameIf(
                    int licenseFileHash, 
                    string name, 
                    int count, 
                    string version)
        {
            Type[] paramTypes = new Type[4];
            object[] arguments = new object[4];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(int);
            paramTypes[3] = typeof(string);
            arguments[0] = licenseFileHash;
            arguments[1] = name;
            arguments[2] = count;
            arguments[3] = version;
            object result = m_privateObject.Invoke("MIVEZA.License.Core.IMfcLicenseManager.AddLicenseByLibraryNameIf", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region AddLicenseByOrderNumberIf method

        /// <summary>
        /// Explicit counterpart of AddLicenseByOrderNumber, forwarded by its full
        /// interface-qualified name.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager.AddLicenseByOrderNumberIf@4")]
        bool IMfcLicenseManager_Accessor.AddLicenseByOrderNumberIf(
                    int licenseFileHash, 
                    string orderNumber, 
                    int count, 
                    string version)
        {
            Type[] paramTypes = new Type[4];
            object[] arguments = new object[4];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(int);
            paramTypes[3] = typeof(string);
            arguments[0] = licenseFileHash;
            arguments[1] = orderNumber;
            arguments[2] = count;
            arguments[3] = version;
            object result = m_privateObject.Invoke("MIVEZA.License.Core.IMfcLicenseManager.AddLicenseByOrderNumberIf", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region AddMotionLicenseIf method

        /// <summary>
        /// Explicit counterpart of AddMotionLicense. All six arguments are required, so no value is
        /// filled in by default.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager.AddMotionLicenseIf@6")]
        bool IMfcLicenseManager_Accessor.AddMotionLicenseIf(
                    int licenseFileHash, 
                    string type, 
                    int axisCount, 
                    int channelCount, 
                    int count, 
                    string version)
        {
            Type[] paramTypes = new Type[6];
            object[] arguments = new object[6];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(int);
            paramTypes[3] = typeof(int);
            paramTypes[4] = typeof(int);
            paramTypes[5] = typeof(string);
            arguments[0] = licenseFileHash;
            arguments[1] = type;
            arguments[2] = axisCount;
            arguments[3] = channelCount;
            arguments[4] = count;
            arguments[5] = version;
            object result = m_privateObject.Invoke("MIVEZA.License.Core.IMfcLicenseManager.AddMotionLicenseIf", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region CheckFolderForLicenseNeedIf method

        /// <summary>
        /// Has the same short name as the public CheckFolderForLicenseNeed, but forwards to
        /// LicenseManager's explicit IMfcLicenseManager implementation, which can have a separate
        /// body.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager.CheckFolderForLicenseNeed@1")]
        int IMfcLicenseManager_Accessor.CheckFolderForLicenseNeed(string folder)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            paramTypes[0] = typeof(string);
            arguments[0] = folder;
            object result = m_privateObject.Invoke("MIVEZA.License.Core.IMfcLicenseManager.CheckFolderForLicenseNeed", paramTypes, arguments);

            return ((int)(result));
        }
        #endregion

        #region CreateLicenseFileIf method

        /// <summary>
        /// Forwards to the explicit CreateLicenseFileIf and unboxes its int result.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager.CreateLicenseFileIf@0")]
        int IMfcLicenseManager_Accessor.CreateLicenseFileIf()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            object result = m_privateObject.Invoke("MIVEZA.License.Core.IMfcLicenseManager.CreateLicenseFileIf", paramTypes, arguments);

            return ((int)(result));
        }
        #endregion

        #region GetLastErrorIf method

        /// <summary>
        /// Forwards to the explicit GetLastErrorIf. A null string result passes through unchanged.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager.GetLastErrorIf@0")]
        string IMfcLicenseManager_Accessor.GetLastErrorIf()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            object result = m_privateObject.Invoke("MIVEZA.License.Core.IMfcLicenseManager.GetLastErrorIf", paramTypes, arguments);

            return ((string)(result));
        }
        #endregion

        #region InstanceIf method

        /// <summary>
        /// The result is returned as IMfcLicenseManager, not as a shadow. To reach its private
        /// members, pass it to AttachShadow, provided it is a LicenseManager.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager.InstanceIf@0")]
        IMfcLicenseManager IMfcLicenseManager_Accessor.InstanceIf()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            object result = m_privateObject.Invoke("MIVEZA.License.Core.IMfcLicenseManager.InstanceIf", paramTypes, arguments);

            return ((IMfcLicenseManager)(result));
        }
        #endregion

        #region SaveLicenseFileIf method

        /// <summary>
        /// Unlike SaveLicenseFile, this takes no createEmptyFile argument, so the two-entry type
        /// array selects the two-parameter explicit member.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.IMfcLicenseManager.SaveLicenseFileIf@2")]
        bool IMfcLicenseManager_Accessor.SaveLicenseFileIf(int licenseFileHash, string filePath)
        {
            Type[] paramTypes = new Type[2];
            object[] arguments = new object[2];
            paramTypes[0] = typeof(int);
            paramTypes[1] = typeof(string);
            arguments[0] = licenseFileHash;
            arguments[1] = filePath;
            object result = m_privateObject.Invoke("MIVEZA.License.Core.IMfcLicenseManager.SaveLicenseFileIf", paramTypes, arguments);

            return ((bool)(result));
        }
        #endregion

        #region GetAvailableLicenses method

        /// <summary>
        /// There are two members named GetAvailableLicenses. This explicit ILicenseManager one
        /// takes no parameters and returns IEnumerable&lt;ILicenseData&gt;, while the public one
        /// below takes searchInLan. The full interface name keeps the two lookups apart.
        /// </summary>
        [ShadowingAttribute("VALVINOR.TechnologyGuarding.Interfaces.ILicenseManager.GetAvailableLicenses@0")]
        System.Collections.Generic.IEnumerable<ILicenseData> ILicenseManager.GetAvailableLicenses()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            object result = m_privateObject.Invoke("VALVINOR.TechnologyGuarding.Interfaces.ILicenseManager.GetAvailableLicenses", paramTypes, arguments);

            return ((System.Collections.Generic.IEnumerable<ILicenseData>)(result));
        }
        #endregion

        #region ShowLicenseDialog method

        /// <summary>
        /// Forwards to the explicit ILicenseManager.ShowLicenseDialog, and casts its result to
        /// ILicenseDialogResult.
        /// </summary>
        [ShadowingAttribute("VALVINOR.TechnologyGuarding.Interfaces.ILicenseManager.ShowLicenseDialog@0")]
        ILicenseDialogResult ILicenseManager.ShowLicenseDialog()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            object result = m_privateObject.Invoke("VALVINOR.TechnologyGuarding.Interfaces.ILicenseManager.ShowLicenseDialog", paramTypes, arguments);

            return ((ILicenseDialogResult)(result));
        }
        #endregion

        #region GetAvailableLicenses method

        /// <summary>
        /// searchInLan is forwarded as false when omitted. The single bool in the type array
        /// separates this member from the parameterless explicit one.
        /// </summary>
        [ShadowingAttribute("GetAvailableLicenses@1")]
        public GetLicensesResult GetAvailableLicenses([OptionalAttribute()] bool searchInLan)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            paramTypes[0] = typeof(bool);
            arguments[0] = searchInLan;
            object result = m_privateObject.Invoke("GetAvailableLicenses", paramTypes, arguments);

            return ((GetLicensesResult)(result));
        }
        #endregion

        #region GetLicenseFromTicket method

        /// <summary>
        /// The ticketIds array is passed by reference, so changes the shadowed method makes to its
        /// elements are visible to the caller. serverUrl and activateLicense arrive as null and
        /// false when omitted.
        /// </summary>
        [ShadowingAttribute("GetLicenseFromTicket@3")]
        public IResult GetLicenseFromTicket(
                    string[] ticketIds, 
            [OptionalAttribute()] string serverUrl, 
            [OptionalAttribute()] bool activateLicense)
        {
            Type[] paramTypes = new Type[3];
            object[] arguments = new object[3];
            paramTypes[0] = typeof(string[]);
            paramTypes[1] = typeof(string);
            paramTypes[2] = typeof(bool);
            arguments[0] = ticketIds;
            arguments[1] = serverUrl;
            arguments[2] = activateLicense;
            object result = m_privateObject.Invoke("GetLicenseFromTicket", paramTypes, arguments);

            return ((IResult)(result));
        }
        #endregion

        #region GetLicenseInformationFromTickets method

        /// <summary>
        /// Same argument handling as GetLicenseFromTicket without the activation flag. An omitted
        /// serverUrl is forwarded as null.
        /// </summary>
        [ShadowingAttribute("GetLicenseInformationFromTickets@2")]
        public IGetLicensesResult GetLicenseInformationFromTickets(
                    string[] ticketIds, 
            [OptionalAttribute()] string serverUrl)
        {
            Type[] paramTypes = new Type[2];
            object[] arguments = new object[2];
            paramTypes[0] = typeof(string[]);
            paramTypes[1] = typeof(string);
            arguments[0] = ticketIds;
            arguments[1] = serverUrl;
            object result = m_privateObject.Invoke("GetLicenseInformationFromTickets", paramTypes, arguments);

            return ((IGetLicensesResult)(result));
        }
        #endregion

        #region ActivateLicense method

        /// <summary>
        /// licenseToActivate is forwarded as given. Unlike the parameter of AddLicense, it is not
        /// checked for BaseShadow or unwrapped.
        /// </summary>
        [ShadowingAttribute("ActivateLicense@1")]
        public IResult ActivateLicense(ILicenseData licenseToActivate)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            paramTypes[0] = typeof(ILicenseData);
            arguments[0] = licenseToActivate;
            object result = m_privateObject.Invoke("ActivateLicense", paramTypes, arguments);

            return ((IResult)(result));
        }
        #endregion

        #region GetOldLicenses method

        /// <summary>
        /// Static call on the type. The IEnumerable is returned as produced, and this wrapper does
        /// not enumerate or copy it.
        /// </summary>
        [ShadowingAttribute("GetOldLicenses@0")]
        public static IEnumerable<LicenseData> GetOldLicenses()
        {
            Type[] paramTypes = new Type[0];
            object[] arguments = new object[0];
            object result = m_privateType.InvokeStatic("GetOldLicenses", paramTypes, arguments);

            return ((IEnumerable<LicenseData>)(result));
        }
        #endregion

        #region CheckForOldLicense method

        /// <summary>
        /// Static call. The tuple's three strings are passed through unchanged, and their meaning
        /// is defined by the shadowed method.
        /// </summary>
        [ShadowingAttribute("CheckForOldLicense@1")]
        public static LicenseData CheckForOldLicense(Tuple<string, string, string> oldLicenseInfo)
        {
            Type[] paramTypes = new Type[1];
            object[] arguments = new object[1];
            paramTypes[0] = typeof(Tuple<string, string, string>);
            arguments[0] = oldLicenseInfo;
            object result = m_privateType.InvokeStatic("CheckForOldLicense", paramTypes, arguments);

            return ((LicenseData)(result));
        }
        #endregion

        #region _errorList field

        /// <summary>
        /// Reads the private field directly, giving the underlying collection rather than the
        /// read-only view that ErrorList returns. There is no setter, so the field cannot be
        /// replaced through this shadow.
        /// </summary>
        [ShadowingAttribute("_errorList")]
        public BlockingCollection<Exception> _errorList
        {
            get
            {
                // GetField reads the instance field by name from the wrapped object.
                object value = ((object)(m_privateObject.GetField("_errorList")));
                Type type = typeof(BlockingCollection<Exception>);
                // If the declared field type derived from BaseShadow, the raw value would be
                // wrapped by calling that type's static AttachShadow through reflection; otherwise
                // it is cast straight to the return type.
                if (type.IsSubclassOf(typeof(BaseShadow)))
                {
                    System.Reflection.MethodInfo attach = type.GetMethod("AttachShadow");
                    object[] parameters = new object[1];
                    parameters[0] = value;
                    value = ((object)(attach.Invoke(null, parameters)));
                }
                return ((BlockingCollection<Exception>)(value));
            }
        }
        #endregion

        #region _fileSystemWatcher field

        /// <summary>
        /// Reads and writes the private watcher field directly. Assigning another
        /// FileSystemWatcher, or null, replaces it without running InitializeFileSystemWatcher or
        /// DeInitializeFileSystemWatcher.
        /// </summary>
        [ShadowingAttribute("_fileSystemWatcher")]
        public FileSystemWatcher _fileSystemWatcher
        {
            get
            {
                return ((FileSystemWatcher)(m_privateObject.GetField("_fileSystemWatcher")));
            }
            set
            {
                m_privateObject.SetField("_fileSystemWatcher", value);
            }
        }
        #endregion

        #region _fileSystemWatcherLicenseFiles field

        /// <summary>
        /// Exposes the string-keyed dictionary of license files that the watcher path works with,
        /// read and written by field name on the wrapped instance.
        /// </summary>
        [ShadowingAttribute("_fileSystemWatcherLicenseFiles")]
        public System.Collections.Concurrent.ConcurrentDictionary<string, MIVEZA.License.Core.Data.LicenseFile_Accessor> _fileSystemWatcherLicenseFiles
        {
            get
            {
                object value = ((object)(m_privateObject.GetField("_fileSystemWatcherLicenseFiles")));
                Type type = typeof(ConcurrentDictionary<string, MIVEZA.License.Core.Data.LicenseFile>);
                if (type.IsSubclassOf(typeof(BaseShadow)))
                {
                    System.Reflection.MethodInfo attach = type.GetMethod("AttachShadow");
                    object[] parameters = new object[1];
                    parameters[0] = value;
                    value = ((object)(attach.Invoke(null, parameters)));
                }
                return ((System.Collections.Concurrent.ConcurrentDictionary<string, MIVEZA.License.Core.Data.LicenseFile_Accessor>)(value));
            }
            set
            {
                object fieldValue = value;
                // A value that derives from BaseShadow is stored as its Target. Anything else,
                // null included, is stored unchanged.
                m_privateObject.SetField("_fileSystemWatcherLicenseFiles", ((fieldValue is BaseShadow)
                                ? ((BaseShadow)(fieldValue)).Target
                                : fieldValue));
            }
        }
        #endregion

        #region _flatInstalledLicenses field

        /// <summary>
        /// Direct access to the private field, in contrast to FlatInstalledLicenses, which goes
        /// through the shadowed getter.
        /// </summary>
        [ShadowingAttribute("_flatInstalledLicenses")]
        public BlockingCollection<LicenseData> _flatInstalledLicenses
        {
            get
            {
                object value = ((object)(m_privateObject.GetField("_flatInstalledLicenses")));
                Type type = typeof(BlockingCollection<LicenseData>);
                if (type.IsSubclassOf(typeof(BaseShadow)))
                {
                    System.Reflection.MethodInfo attach = type.GetMethod("AttachShadow");
                    object[] parameters = new object[1];
                    parameters[0] = value;
                    value = ((object)(attach.Invoke(null, parameters)));
                }
                return ((BlockingCollection<LicenseData>)(value));
            }
            set
            {
                // Stores the given collection as is; this code makes no copy of it.
                m_privateObject.SetField("_flatInstalledLicenses", value);
            }
        }
        #endregion

        #region _installedLicenses field

        /// <summary>
        /// The returned List is the field's own object, since nothing here copies it. Adding to or
        /// removing from it changes the wrapped instance's state.
        /// </summary>
        [ShadowingAttribute("_installedLicenses")]
        public System.Collections.Generic.List<LicenseData> _installedLicenses
        {
            get
            {
                object value = ((object)(m_privateObject.GetField("_installedLicenses")));
                Type type = typeof(List<LicenseData>);
                if (type.IsSubclassOf(typeof(BaseShadow)))
                {
                    System.Reflection.MethodInfo attach = type.GetMethod("AttachShadow");
                    object[] parameters = new object[1];
                    parameters[0] = value;
                    value = ((object)(attach.Invoke(null, parameters)));
                }
                return ((System.Collections.Generic.List<LicenseData>)(value));
            }
            set
            {
                m_privateObject.SetField("_installedLicenses", value);
            }
        }
        #endregion

        #region _licenseFiles field

        /// <summary>
        /// Int-keyed dictionary read and written by field name. The setter unwraps a shadow value
        /// in the same way as _fileSystemWatcherLicenseFiles.
        /// </summary>
        [ShadowingAttribute("_licenseFiles")]
        public System.Collections.Concurrent.ConcurrentDictionary<int, MIVEZA.License.Core.Data.LicenseFile_Accessor> _licenseFiles
        {
            get
            {
                object value = ((object)(m_privateObject.GetField("_licenseFiles")));
                Type type = typeof(ConcurrentDictionary<int, LicenseFile>);
                if (type.IsSubclassOf(typeof(BaseShadow)))
                {
                    System.Reflection.MethodInfo attach = type.GetMethod("AttachShadow");
                    object[] parameters = new object[1];
                    parameters[0] = value;
                    value = ((object)(attach.Invoke(null, parameters)));
                }
                return ((System.Collections.Concurrent.ConcurrentDictionary<int, MIVEZA.License.Core.Data.LicenseFile_Accessor>)(value));
            }
            set
            {
                object fieldValue = value;
                m_privateObject.SetField("_licenseFiles", ((fieldValue is BaseShadow)
                                ? ((BaseShadow)(fieldValue)).Target
                                : fieldValue));
            }
        }
        #endregion

        #region _installedLicenseFolder field

        /// <summary>
        /// Static field read and written on the type through PrivateType. This bypasses the get_
        /// and set_ methods behind InstalledLicenseFolder.
        /// </summary>
        [ShadowingAttribute("_installedLicenseFolder")]
        public static string _installedLicenseFolder
        {
            get
            {
                return ((string)(m_privateType.GetStaticField("_installedLicenseFolder")));
            }
            set
            {
                m_privateType.SetStaticField("_installedLicenseFolder", value);
            }
        }
        #endregion

        #region _instance field

        /// <summary>
        /// Reads and writes the static field directly, so a test can put a prepared LicenseManager
        /// in place, or clear it with null, without running any code in the shadowed type.
        /// </summary>
        [ShadowingAttribute("_instance")]
        public static LicenseManager _instance
        {
            get
            {
                return ((LicenseManager)(m_privateType.GetStaticField("_instance")));
            }
            set
            {
                m_privateType.SetStaticField("_instance", value);
            }
        }
        #endregion

        #region Instance field

        /// <summary>
        /// Reads a static field named Instance, separate from _instance. It has no setter, and its
        /// reference cast turns a null field into null.
        /// </summary>
        [ShadowingAttribute("Instance")]
        public static LicenseManager Instance
        {
            get
            {
                return ((LicenseManager)(m_privateType.GetStaticField("Instance")));
            }
        }
        #endregion

        #region SynchronizationObject field

        [ShadowingAttribute("SynchronizationObject")]
        public static object SynchronizationObject { get; }
        #endregion
    }
}
