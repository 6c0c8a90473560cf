/*
 * Gives tests reflective access to the concrete license manager factory. The static constructor
 * resolves the factory type once, and AttachShadow or the constructor wraps an object of it.
 * GetInstance then forwards through the inherited m_privateObject. IMfcLicenseManagerFactory_Impl
 * reflects over the interface type, but this class names the concrete type and carries a
 * class-level Shadowing attribute. Its GetInstance is also not virtual, so subclasses cannot
 * override it.
 */
using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
namespace MIVEZA.License.Core
{


    /// <summary>
    ///LicenseManagerFactory 的特殊类视图 Shadow
    ///</summary>
    [Shadowing("MIVEZA.License.Core.LicenseManagerFactory")]
    public class LicenseManagerFactory_Accessor : BaseShadow, IMfcLicenseManagerFactory_Accessor
    {

        public LicenseManagerFactory_Accessor(PrivateObject target)
            : base(target)
        {

        }




        #region 获取字段
        protected static PrivateType m_privateType;

        static LicenseManagerFactory_Accessor()
        {
            // If this type cannot be resolved, the first use of the class throws a
            // TypeInitializationException.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.LicenseManagerFactory");
        }
        #endregion



        /// <summary>
        ///获取 Shadow 类型的类型句柄 LicenseManagerFactory
        ///</summary>
        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }


        /// <summary>
        ///将给定对象连接到使用指定类型的专用可访问对象 LicenseManagerFactory
        ///</summary>
        /// <param name="ptObject">要连接到的私有可访问对象</param>
        /// <returns>指定类型的私有可访问对象</returns>
        public static LicenseManagerFactory_Accessor AttachShadow(object ptObject)
        {
            return new LicenseManagerFactory_Accessor(new PrivateObject(ptObject, m_privateType));
        }





        #region IMfcLicenseManagerFactory_Accessor 成员

        /// <summary>
        ///GetInstance 的 Shadow 方法()
        ///</summary>
        [Shadowing("GetInstance@0")]
        public IMfcLicenseManager GetInstance()
        {
            Type[] t0;
            object[] a0;
            t0  = new Type[(0)];
            a0  = new object[(0)];
            // The result is cast to IMfcLicenseManager. Wrap it with
            // IMfcLicenseManager_Impl.AttachShadow to call its members by reflection.
            return ((IMfcLicenseManager)(m_privateObject.Invoke("GetInstance", (Type[])(t0), (object[])(a0))));
        }
        #endregion
    }
}
