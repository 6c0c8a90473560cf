 /*
  * Lets tests read and write the non-public properties of GetServerLicenseParameters through
  * reflection instead of direct member access. A PrivateType, resolved once in the static
  * constructor, describes the shadowed type and is returned by ShadowedType and used by
  * AttachShadow. Each accessor holds a PrivateObject in m_privateObject, inherited from
  * BaseShadow. Every property getter calls the target's get_ method with no arguments and casts
  * the returned object; every setter calls the matching set_ method with a one-element argument
  * array whose declared type fixes the overload. No state is kept in the accessor itself: all
  * values live on the wrapped target.
  */
 namespace MIVEZA.License.Core.HelpClasses {
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.CodeDom.Compiler;
    using MIVEZA.License.Core;
    using System.Windows.Forms;
    using VALVINOR.AN.PviServices;
    using CodeMeter;
    using MIVEZA.License.Core.Data;
    
    
    /// <summary>
    ///Accessor for GetServerLicenseParameters class (shadowed by PrivateObject)
    ///</summary>
    [ShadowingAttribute("MIVEZA.License.Core.HelpClasses.GetServerLicenseParameters")]
    public class GetServerLicenseParameters_Accessor : BaseShadow {
        /// <summary>
        /// Assigned once by the static constructor and shared by all instances and by the static
        /// helpers.
        /// </summary>
        protected static PrivateType m_privateType;

        static GetServerLicenseParameters_Accessor() {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.HelpClasses.GetServerLicenseParameters");
        }
        
        /// <summary>
        /// The PrivateObject must already wrap an instance of the shadowed type, because property
        /// calls are resolved by name against it.
        /// </summary>
        public GetServerLicenseParameters_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// Attaches to an existing object instead of creating one, so changes made through the
        /// accessor are seen by any other holder of that target.
        /// </summary>
        public static GetServerLicenseParameters_Accessor AttachShadow(object b) {
            return new GetServerLicenseParameters_Accessor(new PrivateObject(b, m_privateType));
        }
        
        [ShadowingAttribute("ContainerSerialNumber")]
        public string ContainerSerialNumber {
            [ShadowingAttribute("get_ContainerSerialNumber@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                // A null serial number from the target comes back as null, since a reference cast
                // accepts it.
                return ((string)(m_privateObject.Invoke("get_ContainerSerialNumber", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_ContainerSerialNumber@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                // The declared argument type string, not the runtime type of value, picks the
                // setter, so passing null still resolves.
                argumentTypes[0] = typeof(string);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_ContainerSerialNumber", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("GroupLicenses")]
        public bool GroupLicenses {
            [ShadowingAttribute("get_GroupLicenses@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                // The getter's boxed bool is unboxed here.
                return ((bool)(m_privateObject.Invoke("get_GroupLicenses", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_GroupLicenses@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                // The set_ method is found by its name and a single bool parameter.
                argumentTypes[0] = typeof(bool);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_GroupLicenses", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("IncludeActivated")]
        public bool IncludeActivated {
            [ShadowingAttribute("get_IncludeActivated@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                return ((bool)(m_privateObject.Invoke("get_IncludeActivated", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_IncludeActivated@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(bool);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_IncludeActivated", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("IncludeLocked")]
        public bool IncludeLocked {
            [ShadowingAttribute("get_IncludeLocked@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                return ((bool)(m_privateObject.Invoke("get_IncludeLocked", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_IncludeLocked@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(bool);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_IncludeLocked", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("TicketIdentArray")]
        public string[] TicketIdentArray {
            [ShadowingAttribute("get_TicketIdentArray@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                // The array reference returned by the getter is cast back to string[].
                return ((string[])(m_privateObject.Invoke("get_TicketIdentArray", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_TicketIdentArray@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                // Declaring string[] keeps the setter lookup working even when value is null.
                argumentTypes[0] = typeof(string[]);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_TicketIdentArray", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("IncludeSoftwareLicenses")]
        public bool IncludeSoftwareLicenses {
            [ShadowingAttribute("get_IncludeSoftwareLicenses@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                return ((bool)(m_privateObject.Invoke("get_IncludeSoftwareLicenses", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_IncludeSoftwareLicenses@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(bool);
                invokeParameters[0] = value;
                // As with the other setters, any exception thrown by the target surfaces through
                // Invoke to the test.
                m_privateObject.Invoke("set_IncludeSoftwareLicenses", argumentTypes, invokeParameters);
            }
        }
    }
}
