/*
 * Exposes members of a license-information type in another assembly to unit tests through the
 * MSTest private-access helpers, so tests can call its non-public static methods, read and write
 * its instance properties and read its static fields by name. Each shadow class resolves one
 * PrivateType in its static constructor from an assembly-qualified name. Static members go through
 * that PrivateType, and instance members go through the PrivateObject held by the BaseShadow base.
 * Objects returned by the target are wrapped again with AttachShadow, so a test can go from
 * GetLicenseInfo straight to its properties. The three nested shadows wrap enum types nested in
 * the target and expose their named values and underlying integer.
 */
namespace MIVEZA.License.Core.Invoke
{
    using MIVEZA.License.Core;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Collections.Generic;
    using System.Text;
    
    
    /// <summary>
    /// The attribute records the target's full name, which is repeated in the PrivateType call of
    /// the static constructor. If the target type is renamed or moved, both strings must be
    /// updated.
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Invoke.LicenseInfo")]
    public class LicenseInfo_Accessor : BaseShadow
    {
        
        /// <summary>
        /// Holds the resolved target type for every static call in this class. Each nested shadow
        /// declares its own field with this name, which hides this one inside it.
        /// </summary>
        protected static PrivateType m_privateType;
        
        /// <summary>
        /// Runs once, before the first use of any member of this class. If the named assembly or
        /// type cannot be resolved, the exception escapes here, and by the language rules every
        /// later use of the class fails with a TypeInitializationException.
        /// </summary>
        static LicenseInfo_Accessor()
        {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Invoke.LicenseInfo");
        }
        
        /// <summary>
        /// There is no parameterless constructor, so instances come only from GetLicenseInfo or
        /// AttachShadow. The PrivateObject handed to the base here is the m_privateObject that
        /// every instance property below calls into.
        /// </summary>
        public LicenseInfo_Accessor(PrivateObject b) : 
                base(b)
        {
        }
        
        /// <summary>
        /// Gives test code the underlying PrivateType so it can reach target members that have no
        /// shadow in this class.
        /// </summary>
        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// Wraps an object already produced by the target code. Binding the PrivateObject to
        /// m_privateType makes member lookups by name resolve against the target type.
        /// </summary>
        public static LicenseInfo_Accessor AttachShadow(object b)
        {
            return new LicenseInfo_Accessor(new PrivateObject(b, m_privateType));
        }
        
        /// <summary>
        /// The text after the @ in each ShadowingAttribute name equals the number of parameters the
        /// shadowed member takes here. For example, it is 0 for this method, 3 for Br_LcGetInfoA
        /// and 1 for each property setter.
        /// </summary>
        [ShadowingAttribute("GetLicenseInfo@0")]
        public static LicenseInfo_Accessor GetLicenseInfo()
        {
            Type[] argumentTypes = new Type[0];
            object[] arguments = new object[0];
            object tmp1;
            // The method is looked up by name plus an empty parameter-type list, so only a
            // parameterless overload named GetLicenseInfo can match.
            tmp1 = m_privateType.InvokeStatic("GetLicenseInfo", new System.Type[] {
                    }, new object[] {
                    });
            // A null result stays null instead of being wrapped. Any other object is wrapped with
            // AttachShadow, so its properties can be read through this class without further
            // reflection.
            return ((LicenseInfo_Accessor)((tmp1 == null) ? null : AttachShadow(tmp1)));
        }
        
        /// <summary>
        /// Passes a StringBuilder buffer, its length and a selector to the static target member.
        /// The caller owns the buffer, and because the same StringBuilder reference is handed
        /// through, any text the target writes into it is visible after the call.
        /// </summary>
        [ShadowingAttribute("Br_LcGetInfoA@3")]
        public static int Br_LcGetInfoA(StringBuilder szInfoBf, int InfoBfLen, int nInfo)
        {
            Type[] argumentTypes = new Type[3];
            object[] arguments = new object[3];
            argumentTypes[0] = typeof(StringBuilder);
            argumentTypes[1] = typeof(int);
            argumentTypes[2] = typeof(int);
            arguments[0] = szInfoBf;
            arguments[1] = InfoBfLen;
            arguments[2] = nInfo;
            object result;
            // The three type entries must match the target's parameter list exactly and in order
            // (StringBuilder, int, int), or the lookup by name finds no method.
            result = m_privateType.InvokeStatic("Br_LcGetInfoA", new System.Type[] {
                            typeof(StringBuilder),
                            typeof(int),
                            typeof(int)}, new object[] {
                            szInfoBf,
                            InfoBfLen,
                            nInfo});
            // Unboxes the returned object to int. A null return would throw here rather than yield
            // zero.
            return ((int)(result));
        }
        
        /// <summary>
        /// Each instance property reads and writes through the accessor methods get_X and set_X
        /// that the language emits for a property X on the wrapped object. Every access is a fresh
        /// reflective call, and nothing is cached in this class.
        /// </summary>
        [ShadowingAttribute("LicenseCount")]
        public int LicenseCount
        {
            [ShadowingAttribute("get_LicenseCount@0")]
            get
            {
                Type[] argumentTypes = new Type[0];
                object[] arguments = new object[0];
                object result;
                // If the wrapped getter returns null, the int unboxing below throws. The string
                // properties further down instead pass a null straight through their cast.
                result = m_privateObject.Invoke("get_LicenseCount", new System.Type[] {
                            }, new object[] {
                            });
                return ((int)(result));
            }
            // The value is boxed into the argument array, and the setter is found by name with a
            // single int parameter. Whatever the target's setter does with the value happens
            // exactly as if it were called directly.
            [ShadowingAttribute("set_LicenseCount@1")]
            set
            {
                Type[] argumentTypes = new Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(int);
                arguments[0] = value;
                m_privateObject.Invoke("set_LicenseCount", new System.Type[] {
                            typeof(int)}, new object[] {
                            value});
            }
        }
        
        /// <summary>
        /// Uses the same get_/set_ pattern as LicenseCount. Reading both properties takes two
        /// separate calls on the wrapped object.
        /// </summary>
        [ShadowingAttribute("MaxLicenseCount")]
        public int MaxLicenseCount
        {
            [ShadowingAttribute("get_MaxLicenseCount@0")]
            get
            {
                Type[] argumentTypes = new Type[0];
                object[] arguments = new object[0];
                object result;
                result = m_privateObject.Invoke("get_MaxLicenseCount", new System.Type[] {
                            }, new object[] {
                            });
                return ((int)(result));
            }
            [ShadowingAttribute("set_MaxLicenseCount@1")]
            set
            {
                Type[] argumentTypes = new Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(int);
                arguments[0] = value;
                m_privateObject.Invoke("set_MaxLicenseCount", new System.Type[] {
                            typeof(int)}, new object[] {
                            value});
            }
        }
        
        /// <summary>
        /// Follows the same int pattern. The getter throws on a null result, and the setter
        /// forwards the boxed value by name.
        /// </summary>
        [ShadowingAttribute("MaterialNumber")]
        public int MaterialNumber
        {
            [ShadowingAttribute("get_MaterialNumber@0")]
            get
            {
                Type[] argumentTypes = new Type[0];
                object[] arguments = new object[0];
                object result;
                result = m_privateObject.Invoke("get_MaterialNumber", new System.Type[] {
                            }, new object[] {
                            });
                return ((int)(result));
            }
            [ShadowingAttribute("set_MaterialNumber@1")]
            set
            {
                Type[] argumentTypes = new Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(int);
                arguments[0] = value;
                m_privateObject.Invoke("set_MaterialNumber", new System.Type[] {
                            typeof(int)}, new object[] {
                            value});
            }
        }
        
        /// <summary>
        /// DateTime is a value type, so the getter's cast throws if the target returns null. The
        /// setter passes a boxed copy, so changing a DateTime obtained from the getter never alters
        /// the wrapped object.
        /// </summary>
        [ShadowingAttribute("DeliveryDate")]
        public System.DateTime DeliveryDate
        {
            [ShadowingAttribute("get_DeliveryDate@0")]
            get
            {
                Type[] argumentTypes = new Type[0];
                object[] arguments = new object[0];
                object result;
                result = m_privateObject.Invoke("get_DeliveryDate", new System.Type[] {
                            }, new object[] {
                            });
                return ((System.DateTime)(result));
            }
            [ShadowingAttribute("set_DeliveryDate@1")]
            set
            {
                Type[] argumentTypes = new Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(System.DateTime);
                arguments[0] = value;
                m_privateObject.Invoke("set_DeliveryDate", new System.Type[] {
                            typeof(System.DateTime)}, new object[] {
                            value});
            }
        }
        
        /// <summary>
        /// Uses the same int wrapping as the other numeric properties. The getter and setter are
        /// resolved separately by name on each access.
        /// </summary>
        [ShadowingAttribute("CustomerID")]
        public int CustomerID
        {
            [ShadowingAttribute("get_CustomerID@0")]
            get
            {
                Type[] argumentTypes = new Type[0];
                object[] arguments = new object[0];
                object result;
                result = m_privateObject.Invoke("get_CustomerID", new System.Type[] {
                            }, new object[] {
                            });
                return ((int)(result));
            }
            [ShadowingAttribute("set_CustomerID@1")]
            set
            {
                Type[] argumentTypes = new Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(int);
                arguments[0] = value;
                m_privateObject.Invoke("set_CustomerID", new System.Type[] {
                            typeof(int)}, new object[] {
                            value});
            }
        }
        
        /// <summary>
        /// String properties use a reference cast, so a null from the target comes back as null. A
        /// null given to the setter is forwarded unchanged, since the parameter type is fixed by
        /// the type array rather than read from the argument.
        /// </summary>
        [ShadowingAttribute("CustomerName")]
        public string CustomerName
        {
            [ShadowingAttribute("get_CustomerName@0")]
            get
            {
                Type[] argumentTypes = new Type[0];
                object[] arguments = new object[0];
                object result;
                result = m_privateObject.Invoke("get_CustomerName", new System.Type[] {
                            }, new object[] {
                            });
                return ((string)(result));
            }
            [ShadowingAttribute("set_CustomerName@1")]
            set
            {
                Type[] argumentTypes = new Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(string);
                arguments[0] = value;
                m_privateObject.Invoke("set_CustomerName", new System.Type[] {
                            typeof(string)}, new object[] {
                            value});
            }
        }
        
        /// <summary>
        /// Uses the same string pattern as CustomerName, reading and writing through
        /// get_CustomerAddress and set_CustomerAddress on the wrapped object.
        /// </summary>
        [ShadowingAttribute("CustomerAddress")]
        public string CustomerAddress
        {
            [ShadowingAttribute("get_CustomerAddress@0")]
            get
            {
                Type[] argumentTypes = new Type[0];
                object[] arguments = new object[0];
                object result;
                result = m_privateObject.Invoke("get_CustomerAddress", new System.Type[] {
                            }, new object[] {
                            });
                return ((string)(result));
            }
            [ShadowingAttribute("set_CustomerAddress@1")]
            set
            {
                Type[] argumentTypes = new Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(string);
                arguments[0] = value;
                m_privateObject.Invoke("set_CustomerAddress", new System.Type[] {
                            typeof(string)}, new object[] {
                            value});
            }
        }
        
        /// <summary>
        /// Uses the same string pattern. The value is passed through as the target stores it, with
        /// no parsing in this class.
        /// </summary>
        [ShadowingAttribute("SubLicenseData")]
        public string SubLicenseData
        {
            [ShadowingAttribute("get_SubLicenseData@0")]
            get
            {
                Type[] argumentTypes = new Type[0];
                object[] arguments = new object[0];
                object result;
                result = m_privateObject.Invoke("get_SubLicenseData", new System.Type[] {
                            }, new object[] {
                            });
                return ((string)(result));
            }
            [ShadowingAttribute("set_SubLicenseData@1")]
            set
            {
                Type[] argumentTypes = new Type[1];
                object[] arguments = new object[1];
                argumentTypes[0] = typeof(string);
                arguments[0] = value;
                m_privateObject.Invoke("set_SubLicenseData", new System.Type[] {
                            typeof(string)}, new object[] {
                            value});
            }
        }
        
        /// <summary>
        /// Reads and replaces a static field of the target type. A list set here is shared by every
        /// user of that type in the process for the rest of the run, so a test that changes it has
        /// to restore the previous list itself.
        /// </summary>
        [ShadowingAttribute("DataSource")]
        public static global::System.Collections.Generic.List<global::System.Tuple<string, string, string>> DataSource
        {
            get
            {
                object retVal = m_privateType.GetStaticField("DataSource");
                Type type = typeof(global::System.Collections.Generic.List<global::System.Tuple<string, string, string>>);
                // Wraps the value in a shadow only when the declared type derives from BaseShadow,
                // calling that type's AttachShadow by reflection. Otherwise the stored object,
                // including null, is returned as it is.
                if (type.IsSubclassOf(typeof(BaseShadow)))
                {
                    retVal = type.GetMethod("AttachShadow").Invoke(null, new object[] { retVal });
                }
                return ((global::System.Collections.Generic.List<global::System.Tuple<string, string, string>>)(retVal));
            }
            set
            {
                // Assigns the list reference itself, so later changes made to that same list
                // object are also seen through the field.
                m_privateType.SetStaticField("DataSource", value);
            }
        }
        
        /// <summary>
        /// Each PRODKEY_ property is read-only here. It reads a static string field of the target
        /// by name on every call, and no setter is offered.
        /// </summary>
        [ShadowingAttribute("PRODKEY_APROL")]
        public static string PRODKEY_APROL
        {
            get
            {
                object retVal = m_privateType.GetStaticField("PRODKEY_APROL");
                return ((string)(retVal));
            }
        }
        
        [ShadowingAttribute("PRODKEY_APROLSYS")]
        public static string PRODKEY_APROLSYS
        {
            get
            {
                object retVal = m_privateType.GetStaticField("PRODKEY_APROLSYS");
                return ((string)(retVal));
            }
        }
        
        [ShadowingAttribute("PRODKEY_AR000")]
        public static string PRODKEY_AR000
        {
            get
            {
                object retVal = m_privateType.GetStaticField("PRODKEY_AR000");
                return ((string)(retVal));
            }
        }
        
        [ShadowingAttribute("PRODKEY_AS3")]
        public static string PRODKEY_AS3
        {
            get
            {
                object retVal = m_privateType.GetStaticField("PRODKEY_AS3");
                return ((string)(retVal));
            }
        }
        
        [ShadowingAttribute("PRODKEY_CPP")]
        public static string PRODKEY_CPP
        {
            get
            {
                object retVal = m_privateType.GetStaticField("PRODKEY_CPP");
                return ((string)(retVal));
            }
        }
        
        [ShadowingAttribute("PRODKEY_FBUSDES")]
        public static string PRODKEY_FBUSDES
        {
            get
            {
                object retVal = m_privateType.GetStaticField("PRODKEY_FBUSDES");
                return ((string)(retVal));
            }
        }
        
        [ShadowingAttribute("PRODKEY_SAFEDES")]
        public static string PRODKEY_SAFEDES
        {
            get
            {
                object retVal = m_privateType.GetStaticField("PRODKEY_SAFEDES");
                return ((string)(retVal));
            }
        }
        
        [ShadowingAttribute("PRODKEY_SIMTARG")]
        public static string PRODKEY_SIMTARG
        {
            get
            {
                object retVal = m_privateType.GetStaticField("PRODKEY_SIMTARG");
                return ((string)(retVal));
            }
        }
        
        /// <summary>
        /// Shadows a type nested inside the target. The plus sign in the name is how the runtime
        /// writes a nested type's full name, and this form is what PrivateType needs to find it.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.Invoke.LicenseInfo+LicenseInfoTypes")]
        public class LicenseInfoTypes : BaseShadow
        {
            
            /// <summary>
            /// Hides the outer m_privateType, so every static lookup in this class goes to the
            /// nested type rather than to the outer one.
            /// </summary>
            protected static PrivateType m_privateType;
            
            static LicenseInfoTypes()
            {
                m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Invoke.LicenseInfo+LicenseInfoTypes");
            }
            
            /// <summary>
            /// Wraps a PrivateObject that was already bound to the nested type, as AttachShadow
            /// does.
            /// </summary>
            public LicenseInfoTypes(PrivateObject b) : 
                    base(b)
            {
            }
            
            /// <summary>
            /// Builds a fresh instance of the nested type from an empty argument list, instead of
            /// wrapping a value produced by the target code.
            /// </summary>
            public LicenseInfoTypes() : 
                    base(new PrivateObject(m_privateType.ReferencedType, new object[] {
                                }))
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
            /// Wraps a value taken from the target. When an enum value is passed in, it arrives
            /// boxed as object, and the shadow holds that box.
            /// </summary>
            public static LicenseInfoTypes AttachShadow(object b)
            {
                return new LicenseInfoTypes(new PrivateObject(b, m_privateType));
            }
            
            /// <summary>
            /// value__ is the name the runtime gives an enum's underlying-value field, accessed
            /// directly through GetField and SetField. Setting it changes only the box this wrapper
            /// holds, not any variable the value was copied from.
            /// </summary>
            [ShadowingAttribute("value__")]
            public int value__
            {
                get
                {
                    return ((int)(m_privateObject.GetField("value__")));
                }
                set
                {
                    m_privateObject.SetField("value__", value);
                }
            }
            
            /// <summary>
            /// Each static property fetches the named value through GetStaticField and wraps it in
            /// a new shadow on every call. Two reads are therefore different objects, so compare
            /// their value__ rather than the shadows themselves.
            /// </summary>
            [ShadowingAttribute("CustomerID")]
            public static LicenseInfoTypes CustomerID
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("CustomerID");
                    return ((LicenseInfoTypes)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            /// <summary>
            /// Follows the same fetch-and-wrap pattern. A null from GetStaticField gives a null
            /// shadow rather than an exception.
            /// </summary>
            [ShadowingAttribute("CustomerName")]
            public static LicenseInfoTypes CustomerName
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("CustomerName");
                    return ((LicenseInfoTypes)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("CustomerAddress")]
            public static LicenseInfoTypes CustomerAddress
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("CustomerAddress");
                    return ((LicenseInfoTypes)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("LicenseCount")]
            public static LicenseInfoTypes LicenseCount
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("LicenseCount");
                    return ((LicenseInfoTypes)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("MaxLicenseCount")]
            public static LicenseInfoTypes MaxLicenseCount
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("MaxLicenseCount");
                    return ((LicenseInfoTypes)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("DeliveryDate")]
            public static LicenseInfoTypes DeliveryDate
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("DeliveryDate");
                    return ((LicenseInfoTypes)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            /// <summary>
            /// Follows the same fetch-and-wrap pattern, resolved by the field name MaterialNumber
            /// on the nested type.
            /// </summary>
            [ShadowingAttribute("MaterialNumber")]
            public static LicenseInfoTypes MaterialNumber
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("MaterialNumber");
                    return ((LicenseInfoTypes)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("SubLicenseData")]
            public static LicenseInfoTypes SubLicenseData
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("SubLicenseData");
                    return ((LicenseInfoTypes)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
        }
        
        /// <summary>
        /// Has the same shape as LicenseInfoTypes but is bound to a different nested type through
        /// its own m_privateType, resolved in its own static constructor.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.Invoke.LicenseInfo+LicenseResult")]
        public class LicenseResult : BaseShadow
        {
            
            /// <summary>
            /// Hides the outer field, so the static lookups here resolve against the nested result
            /// type only.
            /// </summary>
            protected static PrivateType m_privateType;
            
            static LicenseResult()
            {
                m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Invoke.LicenseInfo+LicenseResult");
            }
            
            public LicenseResult(PrivateObject b) : 
                    base(b)
            {
            }
            
            /// <summary>
            /// Creates a fresh instance of the nested result type, which is useful for setting
            /// value__ to an arbitrary number in a test.
            /// </summary>
            public LicenseResult() : 
                    base(new PrivateObject(m_privateType.ReferencedType, new object[] {
                                }))
            {
            }
            
            public static PrivateType ShadowedType
            {
                get
                {
                    return m_privateType;
                }
            }
            
            public static LicenseResult AttachShadow(object b)
            {
                return new LicenseResult(new PrivateObject(b, m_privateType));
            }
            
            /// <summary>
            /// To check whether a call returned OK, read value__ on both shadows and compare the
            /// integers. Reference equality between two wrappers is false even when they hold equal
            /// values.
            /// </summary>
            [ShadowingAttribute("value__")]
            public int value__
            {
                get
                {
                    return ((int)(m_privateObject.GetField("value__")));
                }
                set
                {
                    m_privateObject.SetField("value__", value);
                }
            }
            
            /// <summary>
            /// Every named result is read on each access and wrapped anew, so no result shadow is
            /// shared between calls.
            /// </summary>
            [ShadowingAttribute("OK")]
            public static LicenseResult OK
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("OK");
                    return ((LicenseResult)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("NoRegistration")]
            public static LicenseResult NoRegistration
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("NoRegistration");
                    return ((LicenseResult)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("IllegalRegistration")]
            public static LicenseResult IllegalRegistration
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("IllegalRegistration");
                    return ((LicenseResult)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            /// <summary>
            /// Reads the static field of this name on the nested type. A misspelled name fails at
            /// the lookup rather than at compile time.
            /// </summary>
            [ShadowingAttribute("DllError")]
            public static LicenseResult DllError
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("DllError");
                    return ((LicenseResult)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("WindowsError")]
            public static LicenseResult WindowsError
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("WindowsError");
                    return ((LicenseResult)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
        }
        
        /// <summary>
        /// Has the same shape as the other nested shadows, bound to the nested check-mode type
        /// through its own PrivateType.
        /// </summary>
        [ShadowingAttribute("MIVEZA.License.Core.Invoke.LicenseInfo+LicenseCheckMode")]
        public class LicenseCheckMode : BaseShadow
        {
            
            /// <summary>
            /// Hides the outer field, so the static lookups here resolve against the nested
            /// check-mode type only.
            /// </summary>
            protected static PrivateType m_privateType;
            
            static LicenseCheckMode()
            {
                m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Invoke.LicenseInfo+LicenseCheckMode");
            }
            
            public LicenseCheckMode(PrivateObject b) : 
                    base(b)
            {
            }
            
            /// <summary>
            /// Creates a fresh instance of the nested check-mode type from an empty argument list.
            /// </summary>
            public LicenseCheckMode() : 
                    base(new PrivateObject(m_privateType.ReferencedType, new object[] {
                                }))
            {
            }
            
            public static PrivateType ShadowedType
            {
                get
                {
                    return m_privateType;
                }
            }
            
            public static LicenseCheckMode AttachShadow(object b)
            {
                return new LicenseCheckMode(new PrivateObject(b, m_privateType));
            }
            
            /// <summary>
            /// Reads and writes the underlying integer of the wrapped box directly. This is how a
            /// test can compare modes or build one with a chosen number.
            /// </summary>
            [ShadowingAttribute("value__")]
            public int value__
            {
                get
                {
                    return ((int)(m_privateObject.GetField("value__")));
                }
                set
                {
                    m_privateObject.SetField("value__", value);
                }
            }
            
            /// <summary>
            /// Each mode is fetched by field name and wrapped in a new shadow per call, in the same
            /// way for Normal, Quiet, Silent and Count.
            /// </summary>
            [ShadowingAttribute("Normal")]
            public static LicenseCheckMode Normal
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("Normal");
                    return ((LicenseCheckMode)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("Quiet")]
            public static LicenseCheckMode Quiet
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("Quiet");
                    return ((LicenseCheckMode)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            [ShadowingAttribute("Silent")]
            public static LicenseCheckMode Silent
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("Silent");
                    return ((LicenseCheckMode)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
            
            /// <summary>
            /// Count is read like the other named values, through the static field with that name
            /// on the nested type, and it is wrapped the same way.
            /// </summary>
            [ShadowingAttribute("Count")]
            public static LicenseCheckMode Count
            {
                get
                {
                    object retVal = m_privateType.GetStaticField("Count");
                    return ((LicenseCheckMode)((retVal == null) ? null : AttachShadow(retVal)));
                }
            }
        }
    }
}
