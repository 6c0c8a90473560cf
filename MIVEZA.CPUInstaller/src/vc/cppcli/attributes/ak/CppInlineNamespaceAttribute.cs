/*
 * Repeatable assembly-level attribute; its constructor takes a string and keeps nothing.
 */
using System;

namespace vc.cppcli.attributes.ak
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string value)
        {
        }
    }
}
