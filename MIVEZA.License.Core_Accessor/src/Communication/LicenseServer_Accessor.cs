/*
 * Exposes the non-public members of LicenseServer in the MIVEZA.License.Core assembly to test code
 * through reflection. Static fields go through a PrivateType that is resolved once from the
 * assembly and type name. Instance members go through the PrivateObject that BaseShadow holds for
 * one wrapped target. Each property and method forwards to the target member of the same name,
 * using an explicit parameter type list. An argument that is itself a shadow is unwrapped to its
 * Target first, so the target gets the real object rather than the wrapper.
 */
namespace MIVEZA.License.Core.Communication
{
    using MIVEZA.License.Core.HelpClasses;
    using MIVEZA.License.Core.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Threading;

    [Shadowing("MIVEZA.License.Core.Communication.LicenseServer")]
    public class LicenseServer_Accessor : BaseShadow
    {
        /// <summary>
        /// Shared by every instance and by the static members. It names the target type for each
        /// reflective lookup.
        /// </summary>
        protected static PrivateType m_privateType;

        /// <summary>
        /// Runs once, before the class is first used. Any exception thrown while resolving the
        /// assembly or type here reaches callers as a TypeInitializationException, and the class
        /// cannot be used afterwards.
        /// </summary>
        static LicenseServer_Accessor()
        {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Communication.LicenseServer");
        }

        /// <summary>
        /// The PrivateObject must wrap a LicenseServer instance, because each forwarded call is
        /// looked up on it by name.
        /// </summary>
        public LicenseServer_Accessor(PrivateObject b) : base(b)
        {
        }

        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }

        /// <summary>
        /// Binds b to the type resolved above instead of inferring the type from the object, so b
        /// needs to be a LicenseServer for the member lookups to succeed.
        /// </summary>
        public static LicenseServer_Accessor AttachShadow(object b)
        {
            return new LicenseServer_Accessor(new PrivateObject(b, m_privateType));
        }

        [Shadowing("Password")]
        public string Password
        {
            [Shadowing("get_Password@0")]
            get
            {
                // Empty type and argument arrays select the parameterless getter. The number after
                // the @ in each Shadowing name matches the length of these arrays.
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (string)this.m_privateObject.Invoke("get_Password", paramTypes, args);
            }
        }

        [Shadowing("UserName")]
        public string UserName
        {
            [Shadowing("get_UserName@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (string)this.m_privateObject.Invoke("get_UserName", paramTypes, args);
            }
        }

        /// <summary>
        /// Callers may omit any of the [Optional] parameters, and C# then passes default values.
        /// For example, GetLicenses() forwards (false, null, false, null, false).
        /// </summary>
        [Shadowing("GetLicenses@5")]
        public GetLicensesResult GetLicenses([Optional] bool groupLicenses, [Optional] string[] ticketIdentArray, [Optional] bool includeActivated, [Optional] string containerSerialNumber, [Optional] bool includeSoftwareLicenses)
        {
            // This type list selects the five-parameter overload rather than the one taking
            // GetServerLicenseParameters. Its order must match args.
            Type[] paramTypes = new Type[] { typeof(bool), typeof(string[]), typeof(bool), typeof(string), typeof(bool) };
            object[] args = new object[] { groupLicenses, ticketIdentArray, includeActivated, containerSerialNumber, includeSoftwareLicenses };
            return (GetLicensesResult)this.m_privateObject.Invoke("GetLicenses", paramTypes, args);
        }

        [Shadowing("GetLicenses@1")]
        public GetLicensesResult GetLicenses(GetServerLicenseParameters licenseParameters)
        {
            // Because the parameter type is named explicitly, this overload is still chosen when
            // licenseParameters is null, where the argument alone could not tell the overloads
            // apart.
            Type[] paramTypes = new Type[] { typeof(GetServerLicenseParameters) };
            object[] args = new object[] { licenseParameters };
            return (GetLicensesResult) this.m_privateObject.Invoke("GetLicenses", paramTypes, args);
        }

        [Shadowing("ToString@0")]
        public override string ToString()
        {
            Type[] paramTypes = new Type[0];
            object[] args = new object[0];
            // Forwards to the target's own ToString, so the text is whatever LicenseServer
            // produces, not a description of the accessor.
            return (string) this.m_privateObject.Invoke("ToString", paramTypes, args);
        }

        [Shadowing("GetLicensesThread@1")]
        public void GetLicensesThread(object obj)
        {
            Type[] paramTypes = new Type[] { typeof(object) };
            object[] args = new object[1];
            int index = 0;
            // If the caller passes another accessor, its Target is put in the argument slot so the
            // target method gets the underlying object. Null and plain objects pass through
            // unchanged.
            object obj1 = obj;
            if ((obj != null) && (obj1 is BaseShadow))
            {
                obj1 = ((BaseShadow) obj1).Target;
            }
            args[index] = obj1;
            this.m_privateObject.Invoke("GetLicensesThread", paramTypes, args);
        }

        [Shadowing("GetTicketIdentsForUser@2")]
        public string[] GetTicketIdentsForUser(Result result, string containerSerialNumber)
        {
            Type[] paramTypes = new Type[] { typeof(Result), typeof(string) };
            object[] args = new object[] { result, containerSerialNumber };
            // Returns the target's array as it is; the cast gives null when the target returns
            // null.
            return (string[]) this.m_privateObject.Invoke("GetTicketIdentsForUser", paramTypes, args);
        }

        [Shadowing("WaitForGetLicensesThread@1")]
        public void WaitForGetLicensesThread(GetLicensesResult result)
        {
            Type[] paramTypes = new Type[] { typeof(GetLicensesResult) };
            object[] args = new object[] { result };
            this.m_privateObject.Invoke("WaitForGetLicensesThread", paramTypes, args);
        }

        [Shadowing("Name")]
        public string Name
        {
            [Shadowing("get_Name@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (string) this.m_privateObject.Invoke("get_Name", paramTypes, args);
            }
            [Shadowing("set_Name@1")]
            set
            {
                // The value is boxed into the argument array, and the typeof(string) entry matches
                // set_Name(string) even when the value is null.
                Type[] paramTypes = new Type[] { typeof(string) };
                object[] args = new object[] { value };
                this.m_privateObject.Invoke("set_Name", paramTypes, args);
            }
        }

        [Shadowing("TimeOut")]
        public int TimeOut
        {
            [Shadowing("get_TimeOut@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (int) this.m_privateObject.Invoke("get_TimeOut", paramTypes, args);
            }
            [Shadowing("set_TimeOut@1")]
            set
            {
                // The int is boxed into the array. The accessor does no range check, so the value
                // reaches set_TimeOut as given.
                Type[] paramTypes = new Type[] { typeof(int) };
                object[] args = new object[] { value };
                this.m_privateObject.Invoke("set_TimeOut", paramTypes, args);
            }
        }

        [Shadowing("Url")]
        public string Url
        {
            [Shadowing("get_Url@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (string) this.m_privateObject.Invoke("get_Url", paramTypes, args);
            }
            [Shadowing("set_Url@1")]
            set
            {
                Type[] paramTypes = new Type[] { typeof(string) };
                object[] args = new object[] { value };
                this.m_privateObject.Invoke("set_Url", paramTypes, args);
            }
        }

        [Shadowing("_credential")]
        public NetworkCredential _credential
        {
            get
            {
                // Reads the private field directly rather than through a property, so it shows the
                // stored credential object. There is no setter.
                return (NetworkCredential) this.m_privateObject.GetField("_credential");
            }
        }

        [Shadowing("_getLicencesThread")]
        public Thread _getLicencesThread
        {
            get
            {
                // Reads and writes the private thread field without running any target logic, so a
                // test can inspect or replace the thread the target keeps.
                return (Thread) this.m_privateObject.GetField("_getLicencesThread");
            }
            set
            {
                this.m_privateObject.SetField("_getLicencesThread", value);
            }
        }

        [Shadowing("GateWaySubUrl")]
        public static string GateWaySubUrl
        {
            get
            {
                // Static fields are read through the PrivateType, so no target instance is needed.
                return (string) m_privateType.GetStaticField("GateWaySubUrl");
            }
        }

        [Shadowing("DefaultTimeOut")]
        public static int DefaultTimeOut
        {
            get
            {
                return (int) m_privateType.GetStaticField("DefaultTimeOut");
            }
        }
    }
}
