 /*
  * Exposes the non-public User32 class and its nested WindowMessage type to tests through
  * reflection. WindowMessage is shadowed by its own accessor, which reads and writes the fields of
  * the underlying message by name. DispatchMessage, GetMessage and TranslateMessage call the
  * static methods of the shadowed type: each builds an exact signature with a by-reference message
  * parameter, passes the wrapped target in the argument array, and afterwards wraps whatever the
  * call left in that slot. A test typically gets a message from GetMessage and passes the returned
  * shadow on to TranslateMessage and DispatchMessage, which replace the caller's reference with a
  * new shadow after each call.
  */
 namespace MIVEZA.License.Core.Invoke {
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.CodeDom.Compiler;
    using MIVEZA.License.Core;
    using System.Windows.Forms;
    using VALVINOR.AN.PviServices;
    using CodeMeter;
    using MIVEZA.License.Core.Data;
    
    
    /// <summary>
    ///Accessor for User32 class (shadowed by PrivateObject)
    ///</summary>
    [ShadowingAttribute("MIVEZA.License.Core.Invoke.User32")]
    public class User32_Accessor : BaseShadow {
        
        /// <summary>
        /// Shadows the nested type, named with a plus sign between outer and inner type as
        /// reflection expects.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.Invoke.User32+WindowMessage")]
        public class WindowMessage : BaseShadow {
            protected static PrivateType m_privateType;

            static WindowMessage() {
                m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Invoke.User32+WindowMessage");
            }

            public WindowMessage(PrivateObject b) : 
                    base(b) {
            }

            /// <summary>
            /// Creates a fresh instance of the shadowed nested type through PrivateObject, passing
            /// a null argument array, so a test can build a message without an existing target.
            /// </summary>
            public WindowMessage() : 
                    base(new PrivateObject(m_privateType.ReferencedType, null)) {
            }

            public static PrivateType ShadowedType {
                get {
                    return m_privateType;
                }
            }

            public static WindowMessage AttachShadow(object b) {
                return new WindowMessage(new PrivateObject(b, m_privateType));
            }
            
            [ShadowingAttribute("hwnd")]
            public IntPtr hwnd {
                get {
                    // Unlike the property accessors, these members read and write fields directly
                    // by name, with no get_ or set_ method involved.
                    return ((IntPtr)(this.m_privateObject.GetField("hwnd")));
                }
                set {
                    this.m_privateObject.SetField("hwnd", value);
                }
            }
            
            [ShadowingAttribute("lParam")]
            public IntPtr lParam {
                get {
                    return ((IntPtr)(this.m_privateObject.GetField("lParam")));
                }
                set {
                    this.m_privateObject.SetField("lParam", value);
                }
            }
            
            [ShadowingAttribute("message")]
            public uint message {
                get {
                    return ((uint)(this.m_privateObject.GetField("message")));
                }
                set {
                    this.m_privateObject.SetField("message", value);
                }
            }
            
            [ShadowingAttribute("pt_x")]
            public int pt_x {
                get {
                    return ((int)(this.m_privateObject.GetField("pt_x")));
                }
                set {
                    this.m_privateObject.SetField("pt_x", value);
                }
            }
            
            [ShadowingAttribute("pt_y")]
            public int pt_y {
                get {
                    return ((int)(this.m_privateObject.GetField("pt_y")));
                }
                set {
                    this.m_privateObject.SetField("pt_y", value);
                }
            }
            
            [ShadowingAttribute("time")]
            public uint time {
                get {
                    return ((uint)(this.m_privateObject.GetField("time")));
                }
                set {
                    this.m_privateObject.SetField("time", value);
                }
            }
            
            [ShadowingAttribute("wParam")]
            public IntPtr wParam {
                get {
                    return ((IntPtr)(this.m_privateObject.GetField("wParam")));
                }
                set {
                    this.m_privateObject.SetField("wParam", value);
                }
            }
        }

        /// <summary>
        /// Describes the outer User32 type; the static wrapper methods below call through it
        /// without needing an instance.
        /// </summary>
        protected static PrivateType m_privateType;

        static User32_Accessor() {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Invoke.User32");
        }
        
        public User32_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        public static User32_Accessor AttachShadow(object b) {
            return new User32_Accessor(new PrivateObject(b, m_privateType));
        }

        [ShadowingAttribute("DispatchMessage@1")]
        public static IntPtr DispatchMessage([System.Runtime.InteropServices.In] ref WindowMessage lpMsg) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] invokeParameters = new object[1];
            // The by-reference form of the type is needed for the lookup to match a ref parameter;
            // a plain type would not find the method.
            argumentTypes[0] = MakeByRefType(typeof(User32.WindowMessage));
            // The shadow's Target is passed, not the shadow itself; a null shadow becomes a null
            // argument.
            invokeParameters[0] = ((lpMsg == null) ? null : lpMsg.Target);
            IntPtr result = ((IntPtr)(m_privateType.InvokeStatic("DispatchMessage", argumentTypes, invokeParameters)));
            // By-reference results are written back into the argument array, so slot 0 is read
            // after the call and given a new shadow, replacing the caller's reference.
            lpMsg = ((invokeParameters[0] == null) ? null : WindowMessage.AttachShadow(invokeParameters[0]));
            return result;
        }
        
        /// <summary>
        /// Slot 0 of the argument array is left null on entry because the parameter is out; the
        /// called method fills it.
        /// </summary>
        [ShadowingAttribute("GetMessage@4")]
        public static sbyte GetMessage(out WindowMessage lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax) {
            System.Type[] argumentTypes = new System.Type[4];
            object[] invokeParameters = new object[4];
            argumentTypes[0] = MakeByRefType(typeof(User32.WindowMessage));
            argumentTypes[1] = typeof(IntPtr);
            argumentTypes[2] = typeof(uint);
            argumentTypes[3] = typeof(uint);
            invokeParameters[1] = hWnd;
            invokeParameters[2] = wMsgFilterMin;
            invokeParameters[3] = wMsgFilterMax;
            // The native-style return value is cast straight to sbyte, so the shadowed method's
            // result type must match.
            sbyte result = ((sbyte)(m_privateType.InvokeStatic("GetMessage", argumentTypes, invokeParameters)));
            // A null slot after the call yields a null shadow rather than an exception.
            lpMsg = ((invokeParameters[0] == null) ? null : WindowMessage.AttachShadow(invokeParameters[0]));
            return result;
        }
        
        [ShadowingAttribute("TranslateMessage@1")]
        public static bool TranslateMessage([System.Runtime.InteropServices.In] ref WindowMessage lpMsg) {
            System.Type[] argumentTypes = new System.Type[1];
            object[] invokeParameters = new object[1];
            argumentTypes[0] = MakeByRefType(typeof(User32.WindowMessage));
            invokeParameters[0] = ((lpMsg == null) ? null : lpMsg.Target);
            // The boolean result is unboxed after the call; slot 0 is then re-wrapped the same way
            // as in DispatchMessage.
            bool result = ((bool)(m_privateType.InvokeStatic("TranslateMessage", argumentTypes, invokeParameters)));
            lpMsg = ((invokeParameters[0] == null) ? null : WindowMessage.AttachShadow(invokeParameters[0]));
            return result;
        }
    }
}
