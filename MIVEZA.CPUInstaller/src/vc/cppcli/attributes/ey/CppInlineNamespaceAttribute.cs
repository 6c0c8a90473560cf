/*
 * Repeatable assembly attribute whose constructor accepts a string and discards it.
 */
using System;

namespace vc.cppcli.attributes.ey
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string value)
        {
        }
    }
}
