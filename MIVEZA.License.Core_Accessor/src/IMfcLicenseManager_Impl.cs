/*
 * Forwards each license manager operation to a wrapped object by reflection, so tests can reach
 * members of the target type that they cannot call directly. The static constructor resolves that
 * type once into a shared field, and AttachShadow or the constructor pairs an object with it. Each
 * method builds a parameter-type array and an argument array of the same length. It hands both,
 * with the method name, to the inherited m_privateObject.Invoke. The result comes back as object
 * and is cast to the declared return type, so a mismatch surfaces as a cast exception at the call
 * site.
 */
using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Runtime.InteropServices;
namespace MIVEZA.License.Core
{
    
    
    /// <summary>
    ///IMfcLicenseManager 的特殊类视图 Shadow
    ///</summary>
    public class IMfcLicenseManager_Impl : BaseShadow, IMfcLicenseManager_Accessor
    {

        public IMfcLicenseManager_Impl(PrivateObject target)
            : base(target)
        {

        }




        #region 获取字段
        protected static PrivateType m_privateType;

        static IMfcLicenseManager_Impl()
        {
            // The type is found only from these name strings. If the assembly or type cannot be
            // found, the first use of this class throws a TypeInitializationException, and every
            // later use fails the same way.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.IMfcLicenseManager");
        }
        #endregion



        /// <summary>
        ///获取 Shadow 类型的类型句柄 IMfcLicenseManager
        ///</summary>
        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }


        /// <summary>
        ///将给定对象连接到使用指定类型的专用可访问对象 IMfcLicenseManager
        ///</summary>
        /// <param name="ptObject">要连接到的私有可访问对象</param>
        /// <returns>指定类型的私有可访问对象</returns>
        public static IMfcLicenseManager_Impl AttachShadow(object ptObject)
        {
            // The PrivateObject is told which type to reflect over, so member lookups use the
            // resolved type rather than the runtime type of ptObject.
            return new IMfcLicenseManager_Impl(new PrivateObject(ptObject, m_privateType));
        }





        #region IMfcLicenseManager_Accessor 成员
    
        /// <summary>
        ///AddLicenseByIdentIf 的 Shadow 方法(int, string, [int] 和 string )
        ///</summary>
        [Shadowing("AddLicenseByIdentIf@4")]
        public virtual bool AddLicenseByIdentIf(int licenseFileHash, string licenseIdent, [Optional] int count, [Optional] string pVersion)
        {
            Type[] t2;
            object[] a2;
            // Both arrays must have as many slots as the method has parameters. The number after @
            // in the Shadowing attribute records that same count; if the lengths differ, Invoke
            // finds no matching method.
            t2  = new Type[(4)];
            a2  = new object[(4)];
            // Listing the types explicitly lets Invoke pick this exact overload even when an
            // argument such as pVersion is null.
            t2[0]  = typeof(int);
            t2[1]  = typeof(string);
            t2[2]  = typeof(int);
            t2[3]  = typeof(string);
            a2[0]  = licenseFileHash;
            a2[1]  = licenseIdent;
            // Omitted optional arguments arrive as their defaults. So AddLicenseByIdentIf(7, "A")
            // sends {7, "A", 0, null} to the target method.
            a2[2]  = count;
            a2[3]  = pVersion;
            // Unboxing needs the target to return a bool; a null result would throw
            // NullReferenceException here.
            return ((bool)(m_privateObject.Invoke("AddLicenseByIdentIf", (Type[])(t2), (object[])(a2))));
        }

        /// <summary>
        ///AddLicenseByLibraryNameIf 的 Shadow 方法(int, string, [int] 和 string )
        ///</summary>
        [Shadowing("AddLicenseByLibraryNameIf@4")]
        public virtual bool AddLicenseByLibraryNameIf(int licenseFileHash, string name, [Optional] int count, [Optional] string pVersion)
        {
            Type[] t2;
            object[] a2;
            t2  = new Type[(4)];
            a2  = new object[(4)];
            // Uses the same four-slot layout as AddLicenseByIdentIf, with the library name in slot
            // 1 instead of the ident.
            t2[0]  = typeof(int);
            t2[1]  = typeof(string);
            t2[2]  = typeof(int);
            t2[3]  = typeof(string);
            a2[0]  = licenseFileHash;
            a2[1]  = name;
            a2[2]  = count;
            a2[3]  = pVersion;
            return ((bool)(m_privateObject.Invoke("AddLicenseByLibraryNameIf", (Type[])(t2), (object[])(a2))));
        }

        /// <summary>
        ///AddLicenseByOrderNumberIf 的 Shadow 方法(int, string, [int] 和 string )
        ///</summary>
        [Shadowing("AddLicenseByOrderNumberIf@4")]
        public virtual bool AddLicenseByOrderNumberIf(int licenseFileHash, string orderNumber, [Optional] int count, [Optional] string pVersion)
        {
            Type[] t2;
            object[] a2;
            t2  = new Type[(4)];
            a2  = new object[(4)];
            // Uses the same layout again; only the string in slot 1 and the invoked method name
            // differ.
            t2[0]  = typeof(int);
            t2[1]  = typeof(string);
            t2[2]  = typeof(int);
            t2[3]  = typeof(string);
            a2[0]  = licenseFileHash;
            a2[1]  = orderNumber;
            a2[2]  = count;
            a2[3]  = pVersion;
            return ((bool)(m_privateObject.Invoke("AddLicenseByOrderNumberIf", (Type[])(t2), (object[])(a2))));
        }

        /// <summary>
        ///AddMotionLicenseIf 的 Shadow 方法(int, string, int, [int], [int] 和 string )
        ///</summary>
        [Shadowing("AddMotionLicenseIf@6")]
        public virtual bool AddMotionLicenseIf(int licenseFileHash, string type, int axisCount, [Optional] int channelCount, [Optional] int count, [Optional] string pVersion)
        {
            Type[] t2;
            object[] a2;
            t2  = new Type[(6)];
            a2  = new object[(6)];
            // Has six slots: axisCount is required, while channelCount, count and pVersion are
            // optional. So AddMotionLicenseIf(1, "T", 4) sends {1, "T", 4, 0, 0, null}.
            t2[0]  = typeof(int);
            t2[1]  = typeof(string);
            t2[2]  = typeof(int);
            t2[3]  = typeof(int);
            t2[4]  = typeof(int);
            t2[5]  = typeof(string);
            a2[0]  = licenseFileHash;
            a2[1]  = type;
            a2[2]  = axisCount;
            a2[3]  = channelCount;
            a2[4]  = count;
            a2[5]  = pVersion;
            return ((bool)(m_privateObject.Invoke("AddMotionLicenseIf", (Type[])(t2), (object[])(a2))));
        }

        /// <summary>
        ///CheckFolderForLicenseNeed 的 Shadow 方法(string)
        ///</summary>
        [Shadowing("CheckFolderForLicenseNeed@1")]
        public virtual int CheckFolderForLicenseNeed(string folder)
        {
            Type[] t1;
            object[] a1;
            t1  = new Type[(1)];
            a1  = new object[(1)];
            t1[0]  = typeof(string);
            a1[0]  = folder;
            // The int cast unboxes the target's result and throws if it returns anything else.
            return ((int)(m_privateObject.Invoke("CheckFolderForLicenseNeed", (Type[])(t1), (object[])(a1))));
        }

        /// <summary>
        ///CreateLicenseFileIf 的 Shadow 方法()
        ///</summary>
        [Shadowing("CreateLicenseFileIf@0")]
        public virtual int CreateLicenseFileIf()
        {
            Type[] t0;
            object[] a0;
            t0  = new Type[(0)];
            a0  = new object[(0)];
            // Zero-length arrays are still passed, because Invoke uses the type array to choose
            // among overloads, and an empty one selects the parameterless method.
            return ((int)(m_privateObject.Invoke("CreateLicenseFileIf", (Type[])(t0), (object[])(a0))));
        }



        /// <summary>
        ///GetLastErrorIf 的 Shadow 方法()
        ///</summary>
        [Shadowing("GetLastErrorIf@0")]
        public virtual string GetLastErrorIf()
        {
            Type[] t0;
            object[] a0;
            t0  = new Type[(0)];
            a0  = new object[(0)];
            // A null result passes through unchanged, since casting null to string is allowed.
            return ((string)(m_privateObject.Invoke("GetLastErrorIf", (Type[])(t0), (object[])(a0))));
        }

        /// <summary>
        ///InstanceIf 的 Shadow 方法()
        ///</summary>
        [Shadowing("InstanceIf@0")]
        public virtual IMfcLicenseManager InstanceIf()
        {
            Type[] t0;
            object[] a0;
            t0  = new Type[(0)];
            a0  = new object[(0)];
            // Returns the target's IMfcLicenseManager itself, not a new shadow. Wrap it with
            // AttachShadow to reach its members the same way.
            return ((IMfcLicenseManager)(m_privateObject.Invoke("InstanceIf", (Type[])(t0), (object[])(a0))));
        }

        /// <summary>
        ///SaveLicenseFileIf 的 Shadow 方法(int, string)
        ///</summary>
        [Shadowing("SaveLicenseFileIf@2")]
        public virtual bool SaveLicenseFileIf(int licenseFileHash, string filePath)
        {
            Type[] t2;
            object[] a2;
            t2  = new Type[(2)];
            a2  = new object[(2)];
            t2[0]  = typeof(int);
            t2[1]  = typeof(string);
            a2[0]  = licenseFileHash;
            a2[1]  = filePath;
            // The hash and filePath are forwarded as they are; this method does no checking of
            // either.
            return ((bool)(m_privateObject.Invoke("SaveLicenseFileIf", (Type[])(t2), (object[])(a2))));
        }
        #endregion
    }
}
