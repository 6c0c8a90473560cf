 /*
  * Gives tests typed read and write access to the non-public properties of
  * ActivateContainerBlinkParameters in the core license assembly, using reflection. A static
  * PrivateType, resolved once, backs ShadowedType and AttachShadow. Each instance wraps a
  * PrivateObject that BaseShadow keeps as m_privateObject. A test gets an accessor from
  * AttachShadow on an existing target, then reads or writes Color, Container, Interval and
  * BlinkCount, each of which calls the target's get_ or set_ method by name with an exact
  * signature.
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
    ///Accessor for ActivateContainerBlinkParameters class (shadowed by PrivateObject)
    ///</summary>
    [ShadowingAttribute("MIVEZA.License.Core.HelpClasses.ActivateContainerBlinkParameters")]
    public class ActivateContainerBlinkParameters_Accessor : BaseShadow {
        /// <summary>
        /// Shared by every accessor instance and assigned in the static constructor, so it is set
        /// before AttachShadow or ShadowedType can be reached.
        /// </summary>
        protected static PrivateType m_privateType;

        static ActivateContainerBlinkParameters_Accessor() {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.HelpClasses.ActivateContainerBlinkParameters");
        }
        
        /// <summary>
        /// BaseShadow stores the given PrivateObject as m_privateObject, the handle that every
        /// property below calls through.
        /// </summary>
        public ActivateContainerBlinkParameters_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// The new PrivateObject pairs the live target with the cached PrivateType, so member
        /// lookups use the shadowed type's own description rather than the runtime type of b.
        /// </summary>
        public static ActivateContainerBlinkParameters_Accessor AttachShadow(object b) {
            return new ActivateContainerBlinkParameters_Accessor(new PrivateObject(b, m_privateType));
        }
        
        [ShadowingAttribute("Color")]
        public LicenseContainerBlinkColor Color {
            [ShadowingAttribute("get_Color@0")]
            get {
                // Empty type and argument arrays select the parameterless getter; Invoke returns
                // object, which is cast back to the enum.
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                return ((LicenseContainerBlinkColor)(m_privateObject.Invoke("get_Color", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_Color@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                // Giving the exact parameter type lets Invoke match the one-argument setter; the
                // value travels boxed in the argument array.
                argumentTypes[0] = typeof(LicenseContainerBlinkColor);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_Color", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("Container")]
        public LicenseContainer Container {
            [ShadowingAttribute("get_Container@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                // A null Container from the target passes through the reference cast unchanged.
                return ((LicenseContainer)(m_privateObject.Invoke("get_Container", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_Container@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(LicenseContainer);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_Container", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("Interval")]
        public int Interval {
            [ShadowingAttribute("get_Interval@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                return ((int)(m_privateObject.Invoke("get_Interval", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_Interval@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                // The setter is matched on int, so the argument must stay an int for the lookup to
                // find set_Interval.
                argumentTypes[0] = typeof(int);
                invokeParameters[0] = value;
                m_privateObject.Invoke("set_Interval", argumentTypes, invokeParameters);
            }
        }
        
        [ShadowingAttribute("BlinkCount")]
        public int BlinkCount {
            [ShadowingAttribute("get_BlinkCount@0")]
            get {
                System.Type[] argumentTypes = new System.Type[0];
                object[] invokeParameters = new object[0];
                // The getter returns a boxed int that is unboxed here.
                return ((int)(m_privateObject.Invoke("get_BlinkCount", argumentTypes, invokeParameters)));
            }
            [ShadowingAttribute("set_BlinkCount@1")]
            set {
                System.Type[] argumentTypes = new System.Type[1];
                object[] invokeParameters = new object[1];
                argumentTypes[0] = typeof(int);
                invokeParameters[0] = value;
                // The call is made for its effect on the target; Invoke's return value is
                // discarded.
                m_privateObject.Invoke("set_BlinkCount", argumentTypes, invokeParameters);
            }
        }
    }
}
