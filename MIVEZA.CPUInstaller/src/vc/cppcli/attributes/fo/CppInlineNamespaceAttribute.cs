/*
 * Assembly-level attribute, allowed many times, that ignores its string argument.
 */
using System;

namespace vc.cppcli.attributes.fo
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(String value)
        {
        }
    }
}
