/*
 * Gives tests access to the members of Programming by forwarding each call through MSTest's
 * reflection helpers instead of binding at compile time. Instance members go through
 * m_privateObject, which wraps the Programming object passed to the constructor or AttachShadow.
 * Static members go through m_privateType, which the static constructor binds once. Each wrapper
 * builds a Type array that selects the overload and an object array of arguments, then casts the
 * returned object to the expected type. Where a parameter, field or result has a shadow type,
 * values are converted with Unwrap on the way in and AttachShadow on the way out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.TestTools.UnitTesting;

using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Results;
using MIVEZA.License.Core.HelpClasses;

using CodeMeter;
using System.Collections.Concurrent;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Gateways.Results;
using MIVEZA.License.Core;

namespace MIVEZA.License.Core
{
    /// <summary>
    /// Accessor for class Programming
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Programming")]
    public class Programming_Accessor : BaseShadow, IDisposable
    {
        /// <summary>
        /// Shared by all instances of this accessor. It serves the static calls and is the type
        /// handed to each new PrivateObject in AttachShadow.
        /// </summary>
        protected static PrivateType m_privateType;

        static Programming_Accessor()
        {
            // Resolved from strings, so a mismatch in assembly identity or type name appears only
            // at run time, when this class is first used.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Programming");
        }

        public Programming_Accessor(PrivateObject privateObject) : base(privateObject)
        {
        }

        public static PrivateType ShadowedType
        {
            get { return m_privateType; }
        }

        /// <summary>
        /// Wraps an existing object rather than creating one. Tests can use it to inspect a
        /// Programming obtained elsewhere, such as the one returned by Instance.
        /// </summary>
        public static Programming_Accessor AttachShadow(object target)
        {
            return new Programming_Accessor(new PrivateObject(target, m_privateType));
        }

        /// <summary>
        /// Turns a shadow back into the object it wraps so the target member receives its real
        /// type. Any other value, including null, passes through unchanged. For example, a
        /// PviWrapper_Accessor assigned to _pviWrapper is stored as its Target.
        /// </summary>
        private static object Unwrap(object value)
        {
            BaseShadow shadow = value as BaseShadow;
            if (shadow != null)
            {
                return shadow.Target;
            }
            return value;
        }

        [ShadowingAttribute("DeInitializeConnection@0")]
        public void DeInitializeConnection()
        {
            // Empty arrays select the parameterless member. Invoke matches the member by its name
            // together with these parameter types.
            Type[] parameterTypes = new Type[0];
            object[] args = new object[0];
            m_privateObject.Invoke("DeInitializeConnection", parameterTypes, args);
        }

        [ShadowingAttribute("InitializeConnection@1")]
        public void InitializeConnection(OnlineConnection onlineConnection)
        {
            // The Type array names OnlineConnection explicitly, so the lookup still works when the
            // argument is null.
            Type[] parameterTypes = new Type[] { typeof(OnlineConnection) };
            object[] args = new object[] { onlineConnection };
            m_privateObject.Invoke("InitializeConnection", parameterTypes, args);
        }

        [ShadowingAttribute("SetProxyData@3")]
        public void SetProxyData([Optional] string proxyDomain, [Optional] string proxyUserName, [Optional] string proxyPassword)
        {
            Type[] parameterTypes = new Type[] { typeof(string), typeof(string), typeof(string) };
            object[] args = new object[] { proxyDomain, proxyUserName, proxyPassword };
            m_privateObject.Invoke("SetProxyData", parameterTypes, args);
        }

        [ShadowingAttribute("RaiseConnectionInitializedEvent@0")]
        public void RaiseConnectionInitializedEvent()
        {
            Type[] parameterTypes = new Type[0];
            object[] args = new object[0];
            m_privateObject.Invoke("RaiseConnectionInitializedEvent", parameterTypes, args);
        }

        [ShadowingAttribute("GetLicenseContainers@2")]
        public GetLicenseContainersResult GetLicenseContainers([Optional] LicenseContainerType containerType, [Optional] bool searchInLan)
        {
            // The enum and the bool are boxed into the argument array. Omitted arguments arrive as
            // the enum's zero value and false, and they are sent as such rather than as any
            // default the target declares.
            Type[] parameterTypes = new Type[] { typeof(LicenseContainerType), typeof(bool) };
            object[] args = new object[] { containerType, searchInLan };
            // The cast accepts a GetLicenseContainersResult or null. Any other returned type
            // raises InvalidCastException here.
            return (GetLicenseContainersResult)m_privateObject.Invoke("GetLicenseContainers", parameterTypes, args);
        }

        [ShadowingAttribute("ActivateContainerBlink@1")]
        public void ActivateContainerBlink(object parameters)
        {
            Type[] parameterTypes = new Type[] { typeof(object) };
            // The parameter is typed object, so without Unwrap a shadow passed here would reach
            // the target as the wrapper itself.
            object[] args = new object[] { Unwrap(parameters) };
            m_privateObject.Invoke("ActivateContainerBlink", parameterTypes, args);
        }

        [ShadowingAttribute("ActivateContainerBlinkAsync@4")]
        public void ActivateContainerBlinkAsync(LicenseContainer container, [Optional] LicenseContainerBlinkColor color, [Optional] int blinkCount, [Optional] int interval)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(LicenseContainerBlinkColor), typeof(int), typeof(int) };
            // An omitted blinkCount or interval arrives as 0 and an omitted color as the enum's
            // zero value. These values are forwarded unchanged.
            object[] args = new object[] { container, color, blinkCount, interval };
            m_privateObject.Invoke("ActivateContainerBlinkAsync", parameterTypes, args);
        }

        [ShadowingAttribute("ActivateContainerBlinkSync@4")]
        public void ActivateContainerBlinkSync(LicenseContainer container, [Optional] LicenseContainerBlinkColor color, [Optional] int blinkCount, [Optional] int interval)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(LicenseContainerBlinkColor), typeof(int), typeof(int) };
            // Same signature as the async wrapper above; only the invoked member name differs.
            object[] args = new object[] { container, color, blinkCount, interval };
            m_privateObject.Invoke("ActivateContainerBlinkSync", parameterTypes, args);
        }

        [ShadowingAttribute("ActivateLicensesOnContainer@3")]
        public Result ActivateLicensesOnContainer(LicenseContainer licenseContainer, IEnumerable<LicenseData> licenseDatas, SetLicenseParameters licenseParameters)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(IEnumerable<LicenseData>), typeof(SetLicenseParameters) };
            object[] args = new object[] { licenseContainer, licenseDatas, licenseParameters };
            // The sequence is passed as one argument, not expanded, and is forwarded as given.
            return (Result)m_privateObject.Invoke("ActivateLicensesOnContainer", parameterTypes, args);
        }

        [ShadowingAttribute("CreateContextFileFromContainer@3")]
        public Result CreateContextFileFromContainer(LicenseContainer container, FileInfo fileInfo, [Optional] uint firmCode)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(FileInfo), typeof(uint) };
            // If firmCode is omitted, 0 is forwarded.
            object[] args = new object[] { container, fileInfo, firmCode };
            return (Result)m_privateObject.Invoke("CreateContextFileFromContainer", parameterTypes, args);
        }

        [ShadowingAttribute("GetContainerName@1")]
        public string GetContainerName(LicenseContainer container)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer) };
            object[] args = new object[] { container };
            return (string)m_privateObject.Invoke("GetContainerName", parameterTypes, args);
        }

        [ShadowingAttribute("GetContainerCmActLicenseFirmCode@1")]
        public uint GetContainerCmActLicenseFirmCode(LicenseContainer container)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer) };
            object[] args = new object[] { container };
            // The returned uint is unboxed, so a null return would throw instead of producing 0.
            return (uint)m_privateObject.Invoke("GetContainerCmActLicenseFirmCode", parameterTypes, args);
        }

        [ShadowingAttribute("GetContextFileBufferFromContainer@2")]
        public GetContextFileResult_Accessor GetContextFileBufferFromContainer(LicenseContainer container, uint[] firmCodes)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(uint[]) };
            object[] args = new object[] { container, firmCodes };
            object result = m_privateObject.Invoke("GetContextFileBufferFromContainer", parameterTypes, args);
            // The result's type is reached only through its accessor, so a non-null return is
            // wrapped with GetContextFileResult_Accessor.AttachShadow. A null return stays null
            // rather than becoming a shadow around nothing.
            return result == null ? null : GetContextFileResult_Accessor.AttachShadow(result);
        }

        [ShadowingAttribute("GetLicensesFromContainer@2")]
        public GetLicensesResult GetLicensesFromContainer(LicenseContainer container, [Optional] GetLicenseParameters licenseParameters)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(GetLicenseParameters) };
            // An omitted licenseParameters is forwarded as null.
            object[] args = new object[] { container, licenseParameters };
            return (GetLicensesResult)m_privateObject.Invoke("GetLicensesFromContainer", parameterTypes, args);
        }

        [ShadowingAttribute("GetLicensesFromFileContainer@2")]
        public GetLicensesResult GetLicensesFromFileContainer(LicenseContainer container, [Optional] GetLicenseParameters licenseParameters)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(GetLicenseParameters) };
            object[] args = new object[] { container, licenseParameters };
            return (GetLicensesResult)m_privateObject.Invoke("GetLicensesFromFileContainer", parameterTypes, args);
        }

        [ShadowingAttribute("LoadUpdateFileBufferToContainer@2")]
        public Result LoadUpdateFileBufferToContainer(LicenseContainer container, string buffer)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(string) };
            object[] args = new object[] { container, buffer };
            // The update data is passed as a string buffer here, while LoadUpdateFileToContainer
            // below passes a FileInfo.
            return (Result)m_privateObject.Invoke("LoadUpdateFileBufferToContainer", parameterTypes, args);
        }

        [ShadowingAttribute("LoadUpdateFileToContainer@2")]
        public Result LoadUpdateFileToContainer(LicenseContainer container, FileInfo fileInfo)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(FileInfo) };
            object[] args = new object[] { container, fileInfo };
            return (Result)m_privateObject.Invoke("LoadUpdateFileToContainer", parameterTypes, args);
        }

        [ShadowingAttribute("ReturnLicensesFromContainer@3")]
        public Result ReturnLicensesFromContainer(LicenseContainer licenseContainer, IEnumerable<LicenseData> licenseDatas, SetLicenseParameters licenseParameters)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(IEnumerable<LicenseData>), typeof(SetLicenseParameters) };
            object[] args = new object[] { licenseContainer, licenseDatas, licenseParameters };
            return (Result)m_privateObject.Invoke("ReturnLicensesFromContainer", parameterTypes, args);
        }

        [ShadowingAttribute("FinishLicenseChangeOnContainer@4")]
        public static Result FinishLicenseChangeOnContainer(LicenseContainer licenseContainer, SetLicenseParameters licenseParameters, Dictionary<string, List<int>> ticketIdentList, MultipleLicensesResult serverResult)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseContainer), typeof(SetLicenseParameters), typeof(Dictionary<string, List<int>>), typeof(MultipleLicensesResult) };
            object[] args = new object[] { licenseContainer, licenseParameters, ticketIdentList, serverResult };
            // The member is static, so it goes through m_privateType.InvokeStatic and needs no
            // Programming instance. The four types listed must match the target's signature for
            // the lookup to succeed.
            return (Result)m_privateType.InvokeStatic("FinishLicenseChangeOnContainer", parameterTypes, args);
        }

        [ShadowingAttribute("GetLicenseContainersFromPvi@1")]
        public void GetLicenseContainersFromPvi(GetLicenseContainersResult result)
        {
            Type[] parameterTypes = new Type[] { typeof(GetLicenseContainersResult) };
            object[] args = new object[] { result };
            // The result object is passed in rather than returned, so the caller reads any changes
            // from its own reference after the call.
            m_privateObject.Invoke("GetLicenseContainersFromPvi", parameterTypes, args);
        }

        [ShadowingAttribute("RegisterLicenseInformationFile@1")]
        public Result RegisterLicenseInformationFile(string licenseInformationFile)
        {
            // Both overloads share one name and parameter count. Only this string Type entry,
            // versus byte[] below, makes Invoke pick the right target.
            Type[] parameterTypes = new Type[] { typeof(string) };
            object[] args = new object[] { licenseInformationFile };
            return (Result)m_privateObject.Invoke("RegisterLicenseInformationFile", parameterTypes, args);
        }

        [ShadowingAttribute("RegisterLicenseInformationFile@1")]
        public Result RegisterLicenseInformationFile(byte[] licenseInformationFileContent)
        {
            // Selects the byte[] overload of the target method.
            Type[] parameterTypes = new Type[] { typeof(byte[]) };
            object[] args = new object[] { licenseInformationFileContent };
            return (Result)m_privateObject.Invoke("RegisterLicenseInformationFile", parameterTypes, args);
        }

        [ShadowingAttribute("ActivateLicense@1")]
        public Result ActivateLicense(LicenseData licenseToActivate)
        {
            Type[] parameterTypes = new Type[] { typeof(LicenseData) };
            object[] args = new object[] { licenseToActivate };
            return (Result)m_privateObject.Invoke("ActivateLicense", parameterTypes, args);
        }

        [ShadowingAttribute("GetLicenseFromTicket@3")]
        public Result GetLicenseFromTicket(string[] ticketIds, [Optional] string serverUrl, [Optional] bool activateLicense)
        {
            // The ticket array is stored as a single element of args, so it reaches the target as
            // one array argument rather than being spread over the parameters.
            Type[] parameterTypes = new Type[] { typeof(string[]), typeof(string), typeof(bool) };
            object[] args = new object[] { ticketIds, serverUrl, activateLicense };
            return (Result)m_privateObject.Invoke("GetLicenseFromTicket", parameterTypes, args);
        }

        [ShadowingAttribute("GetLicenseInformationFromTickets@2")]
        public GetLicensesResult GetLicenseInformationFromTickets(string[] ticketIds, [Optional] string serverUrl)
        {
            Type[] parameterTypes = new Type[] { typeof(string[]), typeof(string) };
            object[] args = new object[] { ticketIds, serverUrl };
            return (GetLicensesResult)m_privateObject.Invoke("GetLicenseInformationFromTickets", parameterTypes, args);
        }

        [ShadowingAttribute("GetSoftwareLicenseContainer@0")]
        public GetLicenseContainersResult GetSoftwareLicenseContainer()
        {
            Type[] parameterTypes = new Type[0];
            object[] args = new object[0];
            return (GetLicenseContainersResult)m_privateObject.Invoke("GetSoftwareLicenseContainer", parameterTypes, args);
        }

        [ShadowingAttribute("Instance")]
        public static Programming Instance
        {
            [ShadowingAttribute("get_Instance@0")]
            get
            {
                Type[] parameterTypes = new Type[0];
                object[] args = new object[0];
                // Calls the property getter get_Instance by name, so any logic in that getter
                // runs. The _instance property below reads the static field directly instead.
                return (Programming)m_privateType.InvokeStatic("get_Instance", parameterTypes, args);
            }
        }

        [ShadowingAttribute("Dispose@0")]
        public void Dispose()
        {
            Type[] parameterTypes = new Type[0];
            object[] args = new object[0];
            // Forwards to the target's Dispose, so disposing this accessor, for example in a using
            // block, disposes the wrapped Programming.
            m_privateObject.Invoke("Dispose", parameterTypes, args);
        }

        [ShadowingAttribute("GetLastError@0")]
        public Exception GetLastError()
        {
            Type[] parameterTypes = new Type[0];
            object[] args = new object[0];
            // A null return passes through the cast as null.
            return (Exception)m_privateObject.Invoke("GetLastError", parameterTypes, args);
        }

        [ShadowingAttribute("InitEngine@0")]
        public void InitEngine()
        {
            Type[] parameterTypes = new Type[0];
            object[] args = new object[0];
            m_privateObject.Invoke("InitEngine", parameterTypes, args);
        }

        [ShadowingAttribute("_pviWrapper")]
        public PviWrapper_Accessor _pviWrapper
        {
            get
            {
                // Reads with GetField, so no property logic runs. A non-null value is wrapped so
                // tests can reach PviWrapper members; null is returned as null.
                object field = m_privateObject.GetField("_pviWrapper");
                return field == null ? null : PviWrapper_Accessor.AttachShadow(field);
            }
            set
            {
                // Unwrap stores the real object when a shadow is assigned.
                m_privateObject.SetField("_pviWrapper", Unwrap(value));
            }
        }

        [ShadowingAttribute("_firmCodeList")]
        public BlockingCollection<uint> _firmCodeList
        {
            // Returns the reference held in the field, so items added or taken through it are seen
            // by the target.
            get { return (BlockingCollection<uint>)m_privateObject.GetField("_firmCodeList"); }
            // Replaces the field directly, bypassing any setup the target does for it.
            set { m_privateObject.SetField("_firmCodeList", value); }
        }

        [ShadowingAttribute("_api")]
        public Api _api
        {
            // Reads and writes the _api field directly by name.
            get { return (Api)m_privateObject.GetField("_api"); }
            set { m_privateObject.SetField("_api", value); }
        }

        [ShadowingAttribute("_instance")]
        public static Programming _instance
        {
            // Static field access through m_privateType. A value set here stays for the whole app
            // domain, so it carries over into later tests unless reset.
            get { return (Programming)m_privateType.GetStaticField("_instance"); }
            set { m_privateType.SetStaticField("_instance", value); }
        }
    }
}
