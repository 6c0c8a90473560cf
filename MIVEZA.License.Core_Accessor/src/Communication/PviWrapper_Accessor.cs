/*
 * Exposes the private members of PviWrapper and its nested APIFC_PviSecure type to unit tests
 * through reflection. Each accessor class resolves its target type once, in its static
 * constructor, into a PrivateType. Instances wrap one target object in a PrivateObject, either
 * through the constructor or through AttachShadow. Every shadow member puts its arguments and
 * their declared parameter types into arrays and forwards them by name: instance members go
 * through m_privateObject and static members through m_privateType. Shadow arguments are unwrapped
 * to their Target before the call, and one result is wrapped in an accessor on return.
 */
namespace MIVEZA.License.Core.Communication
{
    using VALVINOR.TechnologyGuarding.Utility.OnlineCommunication;
    using VALVINOR.AN.PviServices;
    using MIVEZA.License.Core.Communication;
    using MIVEZA.License.Core.Data;
    using MIVEZA.License.Core.HelpClasses;
    using MIVEZA.License.Core.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;
    
    
    /// <summary>Accessor for PviWrapper Private Type</summary>
    [Shadowing("MIVEZA.License.Core.Communication.PviWrapper")]
    public class PviWrapper_Accessor : BaseShadow
    {
        #region Static Constructor
        /// <summary>
        /// The runtime runs this once, before the class is first used. That guarantees
        /// m_privateType is set before AttachShadow or any static shadow method reads it.
        /// </summary>
        static PviWrapper_Accessor()
        {
            // The assembly display name and type name must match the loaded target exactly. If
            // resolution fails here, the exception surfaces as a TypeInitializationException on
            // every later use of this class.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Communication.PviWrapper");
        }
        #endregion
        #region Fields
        /// <summary>Accessor for  Private Static Field PviWrapper</summary>
        protected static PrivateType m_privateType;
        #endregion
        #region Constructors
        /// <summary> 
        /// Initializes a new instance of the <see cref="PviWrapper_Accessor"/> class for the specified shadowed instance.
        /// </summary>
        /// 
        /// <param name="target">The shadowed instance. This must be an instance of the shadowed type. </param>
        public PviWrapper_Accessor(PrivateObject target) : 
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
                // The same PrivateType instance is shared by every PviWrapper_Accessor, because it
                // is static and assigned only in the static constructor.
                return m_privateType;
            }
        }
        #endregion
        /// <summary>Attaches a shadow for the target object</summary>
        public static PviWrapper_Accessor AttachShadow(object b)
        {
                // Passing m_privateType binds the object to the PviWrapper type, so member lookups
                // by name search that type rather than whatever runtime type b has.
                return new PviWrapper_Accessor(new PrivateObject(b, m_privateType));
        }
        /// <summary>Shadow for function Void Connect()</summary>
        [Shadowing("Connect@0")]
        public void Connect()
        {
            // An empty Type array makes the lookup pick the parameterless Connect overload; the
            // argument array must stay the same length as the types array.
            Type[] types = {};
            object[] arguments = {};
            m_privateObject.Invoke("Connect", types, arguments);
        }
        /// <summary>Shadow for function Void Disconnect()</summary>
        [Shadowing("Disconnect@0")]
        public void Disconnect()
        {
            Type[] types = {};
            object[] arguments = {};
            m_privateObject.Invoke("Disconnect", types, arguments);
        }
        /// <summary>Shadow for function Void ActivateContainerBlink()</summary>
        [Shadowing("ActivateContainerBlink@1")]
        public void ActivateContainerBlink(ActivateContainerBlinkParameters_Accessor parameters)
        {
            Type[] types = { typeof(ActivateContainerBlinkParameters)};
            // A shadow is replaced by its Target so the real method receives the private
            // ActivateContainerBlinkParameters object it declares; passing the accessor itself
            // would not match that parameter type.
            object[] arguments = { (((object)parameters) is BaseShadow) ? ((BaseShadow)(object)parameters).Target : (object)parameters};
            m_privateObject.Invoke("ActivateContainerBlink", types, arguments);
        }
        /// <summary>Shadow for function GetContextFileResult CreateContextFileBufferFromContainer()</summary>
        [Shadowing("CreateContextFileBufferFromContainer@3")]
        public GetContextFileResult_Accessor CreateContextFileBufferFromContainer(LicenseContainer container, out string buffer, uint[] firmCodes)
        {
            // MakeByRefType describes the out string parameter, so reflection can find the method
            // whose signature has an out string in the second position.
            Type[] types = { typeof(LicenseContainer), typeof(string).MakeByRefType(), typeof(uint[])};
            // Slot 1 starts as null because the out value is not read on entry; reflection writes
            // the target's out value back into this array element.
            object[] arguments = { container, null, firmCodes};
            object result = m_privateObject.Invoke("CreateContextFileBufferFromContainer", types, arguments);
            // This must run after Invoke, since only then does arguments[1] hold the string the
            // target assigned to its out parameter.
            buffer = ((string)(arguments[1]));
            // A null result is cast straight to null. A non-null GetContextFileResult is wrapped
            // with AttachShadow so tests can reach its private members.
            return ((result == null) ? ((GetContextFileResult_Accessor)(result)) : GetContextFileResult_Accessor.AttachShadow(result));
        }
        /// <summary>Shadow for function GetLicenseContainersResult GetLicenseContainers()</summary>
        [Shadowing("GetLicenseContainers@0")]
        public GetLicenseContainersResult GetLicenseContainers()
        {
            Type[] types = {};
            object[] arguments = {};
            // The returned object is cast directly rather than wrapped, so the caller gets the
            // target's own GetLicenseContainersResult instance.
            return ((GetLicenseContainersResult)(m_privateObject.Invoke("GetLicenseContainers", types, arguments)));
        }
        /// <summary>Shadow for function GetLicensesResult GetLicensesFromContainer()</summary>
        [Shadowing("GetLicensesFromContainer@2")]
        public GetLicensesResult GetLicensesFromContainer(LicenseContainer container, [Optional] GetLicenseParameters licenseParameters)
        {
            // Parameter types are listed explicitly because reflection cannot infer a type from a
            // null argument, such as an omitted licenseParameters.
            Type[] types = {typeof(LicenseContainer), typeof(GetLicenseParameters)};
            object[] arguments = {container, licenseParameters};
            return ((GetLicensesResult)(m_privateObject.Invoke("GetLicensesFromContainer", types, arguments)));
        }
        /// <summary>Shadow for function Result LoadUpdateFileBufferToContainer()</summary>
        [Shadowing("LoadUpdateFileBufferToContainer@1")]
        public Result LoadUpdateFileBufferToContainer(string updateFileBuffer)
        {
            Type[] types = {typeof(string)};
            object[] arguments = {updateFileBuffer};
            // The target's Result is cast directly, so a returned object of another type would
            // throw InvalidCastException here.
            return ((Result)(m_privateObject.Invoke("LoadUpdateFileBufferToContainer", types, arguments)));
        }
        /// <summary>Shadow for function Void CloseConnection()</summary>
        [Shadowing("CloseConnection@0")]
        public void CloseConnection()
        {
            Type[] types = {};
            object[] arguments = {};
            m_privateObject.Invoke("CloseConnection", types, arguments);
        }
        /// <summary>Shadow for function Boolean PviManagerIsRunning()</summary>
        [Shadowing("PviManagerIsRunning@0")]
        public bool PviManagerIsRunning()
        {
            Type[] types = {};
            object[] arguments = {};
            // The boxed return value is unboxed to bool; a null return would throw here rather
            // than yield false.
            return ((bool)(m_privateObject.Invoke("PviManagerIsRunning", types, arguments)));
        }
        /// <summary>Shadow for function Void ConnectCpuObject()</summary>
        [Shadowing("ConnectCpuObject@1")]
        public void ConnectCpuObject(bool connectionAlreadyInitialized)
        {
            Type[] types = {typeof(bool)};
            // The bool is boxed into the argument array and unboxed by reflection when the target
            // method is called.
            object[] arguments = {connectionAlreadyInitialized};
            m_privateObject.Invoke("ConnectCpuObject", types, arguments);
        }
        /// <summary>Shadow for function Void PviCpuObjectOnConnected()</summary>
        [Shadowing("PviCpuObjectOnConnected@2")]
        public void PviCpuObjectOnConnected(object sender, PviEventArgs pviEventArgs)
        {
            Type[] types = { typeof(object), typeof(PviEventArgs)};
            // If a test passes an accessor as the sender, its Target is forwarded, so the handler
            // sees the real object as it would when the event is raised normally.
            object[] arguments = { (sender is BaseShadow) ? ((BaseShadow)sender).Target : sender, pviEventArgs};
            m_privateObject.Invoke("PviCpuObjectOnConnected", types, arguments);
        }
        /// <summary>Shadow for function Void PviCpuObjectOnDisconnected()</summary>
        [Shadowing("PviCpuObjectOnDisconnected@2")]
        public void PviCpuObjectOnDisconnected(object sender, PviEventArgs pviEventArgs)
        {
            Type[] types = { typeof(object), typeof(PviEventArgs)};
            // Same unwrapping as the connected handler; pviEventArgs is forwarded unchanged.
            object[] arguments = { (sender is BaseShadow) ? ((BaseShadow)sender).Target : sender, pviEventArgs};
            m_privateObject.Invoke("PviCpuObjectOnDisconnected", types, arguments);
        }
        /// <summary>Shadow for function Void PviCpuObjectOnError()</summary>
        [Shadowing("PviCpuObjectOnError@2")]
        public void PviCpuObjectOnError(object sender, PviEventArgs pviEventArgs)
        {
            Type[] types = { typeof(object), typeof(PviEventArgs)};
            // Calls the error handler directly, letting a test drive it without raising the event.
            object[] arguments = { (sender is BaseShadow) ? ((BaseShadow)sender).Target : sender, pviEventArgs};
            m_privateObject.Invoke("PviCpuObjectOnError", types, arguments);
        }
        /// <summary>Accessor for APIFC_PviSecure Private Type</summary>
        [Shadowing("MIVEZA.License.Core.Communication.PviWrapper+APIFC_PviSecure")]
        public class APIFC_PviSecure : BaseShadow
        {
            #region Static Constructor
            /// <summary>
            /// Runs once for the nested accessor and sets its own m_privateType, which hides the
            /// outer class's field of the same name inside this class.
            /// </summary>
            static APIFC_PviSecure()
            {
                // The '+' joins the outer and nested type names in the form reflection uses for a
                // nested type.
                m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Communication.PviWrapper+APIFC_PviSecure");
            }
            #endregion
            #region Fields
            /// <summary>Accessor for  Private Static Field <see cref="PviWrapper_Accessor.APIFC_PviSecure"/></summary>
            protected static PrivateType m_privateType;
            #endregion
            #region Constructors
            /// <summary> 
            /// Initializes a new instance of the <see cref="APIFC_PviSecure"/> class for the specified shadowed instance.
            /// </summary>
            /// 
            /// <param name="target">The shadowed instance. This must be an instance of the shadowed type. </param>
            public APIFC_PviSecure(PrivateObject target) : 
                    base(target)
            {
            }
            /// <summary>Contructor shadow for <see cref="PviWrapper_Accessor.APIFC_PviSecure"/></summary>
            public APIFC_PviSecure() : 
                    base(new PrivateObject(m_privateType.ReferencedType, (object[])null))
            {
            }
            #endregion
            #region Properties

            /// <summary>Gets the Type for Shadow Static Methods and Fields</summary>
            public static PrivateType ShadowedType
            {
                get
                {
                    // Returns the nested type's PrivateType, not the one for PviWrapper.
                    return m_privateType;
                }
            }
            #endregion
            /// <summary>Attaches a shadow for the target object</summary>
            public static PviWrapper_Accessor.APIFC_PviSecure AttachShadow(object b)
            {
                    // This binds b to the APIFC_PviSecure type, so an object of another type would
                    // not be found by the field lookups below.
                    return new PviWrapper_Accessor.APIFC_PviSecure(new PrivateObject(b, m_privateType));
            }
            /// <summary>Shadow Field int first</summary>
            [Shadowing("first")]
            public int first
            {
                get
                {
                    // The field is found by its string name at runtime, so renaming the target's
                    // field breaks this getter only when a test runs.
                    return ((int)(m_privateObject.GetField("first")));
                }
                set
                {
                    // The int is boxed and stored directly into the target's field, with no
                    // validation.
                    m_privateObject.SetField("first", value);
                }
            }
            /// <summary>Shadow Field int second</summary>
            [Shadowing("second")]
            public int second
            {
                get
                {
                    return ((int)(m_privateObject.GetField("second")));
                }
                set
                {
                    m_privateObject.SetField("second", value);
                }
            }
        }
        /// <summary>Shadow Field OnlineConnection _connection</summary>
        [Shadowing("_connection")]
        public OnlineConnection _connection
        {
            get
            {
                // Only a getter is shadowed here, so tests can read the connection but cannot
                // replace it through this accessor.
                return ((OnlineConnection)(m_privateObject.GetField("_connection")));
            }
        }

        /// <summary>Shadow Field bool _connectionAlreadyInitialized</summary>
        [Shadowing("_connectionAlreadyInitialized")]
        public bool _connectionAlreadyInitialized
        {
            get
            {
                return ((bool)(m_privateObject.GetField("_connectionAlreadyInitialized")));
            }
            set
            {
                // Setting this field directly changes the target's state without running any code
                // the target would run when it assigns the field itself.
                m_privateObject.SetField("_connectionAlreadyInitialized", value);
            }
        }

        /// <summary>Shadow Field OnlineCommunication _onlineCommunication</summary>
        [Shadowing("_onlineCommunication")]
        public OnlineCommunication _onlineCommunication
        {
            get
            {
                return ((OnlineCommunication)(m_privateObject.GetField("_onlineCommunication")));
            }
            set
            {
                // The assigned OnlineCommunication replaces the target's reference; no other
                // member of the target is told of the change.
                m_privateObject.SetField("_onlineCommunication", value);
            }
        }

        /// <summary>Shadow Field Cpu _pviCpuObject</summary>
        [Shadowing("_pviCpuObject")]
        public Cpu _pviCpuObject
        {
            get
            {
                return ((Cpu)(m_privateObject.GetField("_pviCpuObject")));
            }
            set
            {
                m_privateObject.SetField("_pviCpuObject", value);
            }
        }

        /// <summary>Shadow Field String _pviSessionName</summary>
        [Shadowing("_pviSessionName")]
        public string _pviSessionName
        {
            get
            {
                // Read-only shadow of the target's session name field.
                return ((string)(m_privateObject.GetField("_pviSessionName")));
            }
        }

        /// <summary>Shadow Field Thread _pviThread</summary>
        [Shadowing("_pviThread")]
        public Thread _pviThread
        {
            get
            {
                return ((Thread)(m_privateObject.GetField("_pviThread")));
            }
            set
            {
                // Setting the field only changes the stored reference; it neither starts nor stops
                // any thread.
                m_privateObject.SetField("_pviThread", value);
            }
        }

        /// <summary>Shadow Field Boolean _threadAbort</summary>
        [Shadowing("_threadAbort")]
        public bool _threadAbort
        {
            get
            {
                return ((bool)(m_privateObject.GetField("_threadAbort")));
            }
            set
            {
                // Writes the target's flag directly, so a test can set it before or while the
                // target reads it.
                m_privateObject.SetField("_threadAbort", value);
            }
        }

        /// <summary>Shadow Field ManualResetEvent _waitForPviObjDisconnect</summary>
        [Shadowing("_waitForPviObjDisconnect")]
        public ManualResetEvent _waitForPviObjDisconnect
        {
            get
            {
                // Returns the target's own event object, so a test that calls Set or Reset on it
                // changes the target's state.
                return ((ManualResetEvent)(m_privateObject.GetField("_waitForPviObjDisconnect")));
            }
        }

        /// <summary>Shadow Field ManualResetEvent _waitForPviSrvDisconnect</summary>
        [Shadowing("_waitForPviSrvDisconnect")]
        public ManualResetEvent _waitForPviSrvDisconnect
        {
            get
            {
                // As with the object-disconnect event, the returned instance is shared with the
                // target, not a copy.
                return ((ManualResetEvent)(m_privateObject.GetField("_waitForPviSrvDisconnect")));
            }
        }

        /// <summary>Shadow Property bool IsConnected</summary>
        [Shadowing("IsConnected")]
        public bool IsConnected
        {
            [Shadowing("get_IsConnected@0")]
            get
            {
                object[] args = new object[0];
                Type[] types = new Type[0];
                // The property getter is called through its generated method name,
                // get_IsConnected, so any logic in the getter still runs.
                return ((bool)(m_privateObject.Invoke("get_IsConnected", types, args)));
            }
            [Shadowing("set_IsConnected@1")]
            set
            {
                object[] args = new object[1];
                Type[] types = new Type[1];
                // The value is boxed into a one-slot array to match the single bool parameter of
                // set_IsConnected.
                args[0] = value;
                types[0] = typeof(bool);
                // Calling the setter method rather than writing a field keeps whatever the setter
                // does beyond storing the value.
                m_privateObject.Invoke("set_IsConnected", types, args);
            }
        }
        /// <summary>Shadow Method int CallPviComServerClientFunction(IntPtr pviSecure, Int32 flag)</summary>
        [Shadowing("CallPviComServerClientFunction@2")]
        public static int CallPviComServerClientFunction(IntPtr pviSecure, int flag)
        {
            Type[] types = {typeof(IntPtr), typeof(int)};
            object[] arguments = {pviSecure, flag};
            // Static members need no instance, so this goes through m_privateType and works
            // without any attached target object.
            return ((int)(m_privateType.InvokeStatic("CallPviComServerClientFunction", types, arguments)));
        }
        /// <summary>Shadow Method bool CheckForExistingConnection()</summary>
        [Shadowing("CheckForExistingConnection@1")]
        public static bool CheckForExistingConnection(OnlineCommunication onlineCommunication)
        {
            Type[] types = {typeof(OnlineCommunication)};
            object[] arguments = {onlineCommunication};
            // The OnlineCommunication argument is forwarded as given and not unwrapped, because it
            // is not a shadow type.
            return ((bool)(m_privateType.InvokeStatic("CheckForExistingConnection", types, arguments)));
        }
        /// <summary>Shadow Method int DeactivateTrialMessageBox()</summary>
        [Shadowing("DeactivateTrialMessageBox@0")]
        public static int DeactivateTrialMessageBox()
        {
            Type[] types = {};
            object[] arguments = {};
            // Invoked statically with no arguments; the int result is unboxed from the returned
            // object.
            return ((int)(m_privateType.InvokeStatic("DeactivateTrialMessageBox", types, arguments)));
        }
        /// <summary>Shadow Method int Pvi64ServerClient(IntPtr pviSecure, Int32 flag)</summary>
        [Shadowing("Pvi64ServerClient@2")]
        public static int Pvi64ServerClient(IntPtr pviSecure, int flag)
        {
            Type[] types = {typeof(IntPtr), typeof(int)};
            object[] arguments = {pviSecure, flag};
            // Uses the same parameter list as the other two server-client shadows, so the types
            // array is what selects this method by name and signature.
            return ((int)(m_privateType.InvokeStatic("Pvi64ServerClient", types, arguments)));
        }
        /// <summary>Shadow Method int PviServerClient(IntPtr pviSecure, Int32 flag)</summary>
        [Shadowing("PviServerClient@2")]
        public static int PviServerClient(IntPtr pviSecure, int flag)
        {
            Type[] types = {typeof(IntPtr), typeof(int)};
            object[] arguments = {pviSecure, flag};
            // The IntPtr is boxed into the argument array and passed through to the target
            // unchanged.
            return ((int)(m_privateType.InvokeStatic("PviServerClient", types, arguments)));
        }
        /// <summary>Shadow Method void PviMessageLoop()</summary>
        [Shadowing("PviMessageLoop@0")]
        public void PviMessageLoop()
        {
            Type[] types = {};
            object[] arguments = {};
            // Reflection runs the target method on the calling thread, and this call returns only
            // when that method returns.
            m_privateObject.Invoke("PviMessageLoop", types, arguments);
        }

        /// <summary>Shadow Field static int _pviSessionNumber</summary>
        [Shadowing("_pviSessionNumber")]
        public static int _pviSessionNumber
        {
            get
            {
                // A static field holds one value per process, so a value set by one test stays
                // visible to later tests unless it is reset.
                return ((int)(m_privateType.GetStaticField("_pviSessionNumber")));
            }
            set
            {
                // Writes the target's static field directly, bypassing any code in the target that
                // normally updates it.
                m_privateType.SetStaticField("_pviSessionNumber", value);
            }
        }
    }
}
