/*
 * Gives tests reflective access to a license manager factory. The static constructor resolves the
 * target type once into a static field that every instance shares. AttachShadow, or the
 * constructor, pairs an object with that type. GetInstance then forwards to the wrapped object's
 * method of the same name through the inherited m_privateObject.
 */
using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
namespace MIVEZA.License.Core
{


    /// <summary>
    ///IMfcLicenseManagerFactory 的特殊类视图 Shadow
    ///</summary>
    public class IMfcLicenseManagerFactory_Impl : BaseShadow, IMfcLicenseManagerFactory_Accessor
    {

        public IMfcLicenseManagerFactory_Impl(PrivateObject target)
            : base(target)
        {

        }




        #region 获取字段
        protected static PrivateType m_privateType;

        static IMfcLicenseManagerFactory_Impl()
        {
            // The type is found only by its assembly display name and full type name. If either
            // cannot be resolved, the failure appears on first use of this class as a
            // TypeInitializationException.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.IMfcLicenseManagerFactory");
        }
        #endregion



        /// <summary>
        ///获取 Shadow 类型的类型句柄 IMfcLicenseManagerFactory
        ///</summary>
        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }


        /// <summary>
        ///将给定对象连接到使用指定类型的专用可访问对象 IMfcLicenseManagerFactory
        ///</summary>
        /// <param name="ptObject">要连接到的私有可访问对象</param>
        /// <returns>指定类型的私有可访问对象</returns>
        public static IMfcLicenseManagerFactory_Impl AttachShadow(object ptObject)
        {
            return new IMfcLicenseManagerFactory_Impl(new PrivateObject(ptObject, m_privateType));
        }





        #region IMfcLicenseManagerFactory_Accessor 成员

        /// <summary>
        ///GetInstance 的 Shadow 方法()
        ///</summary>
        [Shadowing("GetInstance@0")]
        public virtual IMfcLicenseManager GetInstance()
        {
            Type[] t0;
            object[] a0;
            t0  = new Type[(0)];
            a0  = new object[(0)];
            // The empty type array selects the parameterless overload. If the returned object does
            // not implement IMfcLicenseManager, the cast throws InvalidCastException.
            return ((IMfcLicenseManager)(m_privateObject.Invoke("GetInstance", (Type[])(t0), (object[])(a0))));
        }
        #endregion
    }
}
