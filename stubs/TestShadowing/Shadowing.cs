// STAND-IN: the old Visual Studio test framework's private-accessor base (BaseShadow) and its ShadowingAttribute,
// which 011's generated accessors build on. A plain stand-in: the shadow holds the PrivateObject (from MSTest) that
// reaches the wrapped object's members; the attribute only records the name of what is shadowed.
using System;

namespace Microsoft.VisualStudio.TestTools.UnitTesting
{
    public class BaseShadow
    {
        protected PrivateObject m_privateObject;

        protected BaseShadow(PrivateObject privateObject)
        {
            m_privateObject = privateObject;
        }

        /// <summary>The wrapped object.</summary>
        public object Target
        {
            get { return m_privateObject.Target; }
        }

        protected static Type MakeByRefType(Type type)
        {
            return type.MakeByRefType();
        }

        public virtual void Dispose(bool disposing)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ShadowingAttribute : Attribute
    {
        public ShadowingAttribute(string shadowedName)
        {
            ShadowedName = shadowedName;
        }

        public string ShadowedName { get; private set; }
    }
}
