/*
 * Assembly-level attribute that may appear many times. Its constructor ignores the namespace text
 * it receives, so the attribute carries no data.
 */
using System;

namespace vc.cppcli.attributes.fj
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	internal class CppInlineNamespaceAttribute : Attribute
	{
		public CppInlineNamespaceAttribute(string inlineNamespace)
		{
		}
	}
}
