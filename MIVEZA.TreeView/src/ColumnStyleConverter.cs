/*
 * Lets design-time tools turn a ColumnStyle into a string or into an InstanceDescriptor that names
 * a public ColumnStyle constructor and its argument values, so the style can be recreated in code.
 * The three-argument constructor (header text, width, flags) is chosen when every other property
 * holds its default; otherwise the thirteen-argument constructor is used.
 */
namespace MIVEZA.TreeView
{

using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Collections;




/// <include file='TreeView.xdoc' path='TreeView/docs[@type="ColumnStyleConverter"]/overview/*' />
[ComVisible(false)]
public class ColumnStyleConverter : ExpandableObjectConverter
{



	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="ColumnStyleConverter"]/ColumnStyleConverter/*' />
	public ColumnStyleConverter (){ // facilitate overriding public constructor
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="ColumnStyleConverter"]/CanConvertTo/*' />
	public override Boolean CanConvertTo(ITypeDescriptorContext context, System.Type destinationType) {
		// String conversion is declared here but carried out by the base class.
		if (destinationType == typeof(System.String) || destinationType == typeof(InstanceDescriptor))
			return true;
		else return base.CanConvertTo(context, destinationType);
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="ColumnStyleConverter"]/ConvertTo/*' />
	public override Object ConvertTo(ITypeDescriptorContext context,
		CultureInfo culture, Object value, System.Type destinationType)
	{
		if (destinationType == typeof(InstanceDescriptor)) {
			if (!(value is ColumnStyle))
				return null;

			ColumnStyle v = (ColumnStyle)value;
			ConstructorInfo[] ctor  = typeof(ColumnStyle).GetConstructors();
			// The defaults are a minimal width of 0, header bitmap -1, RootText sort, left
			// alignment, right header bitmap alignment, window colors and "1"/"0" checkbox texts.
			// Any difference from these switches the descriptor to 13 arguments.
			int paramListCount = 3;

			// ATTENTION: This has to be in sync with the list below!
			Color backColor = SystemColors.Window;
			Color foreColor = SystemColors.WindowText;
			if (!((v.MinimalWidth == 0)
						&& (v.HeaderBitmapIndex == -1)
						&& (v.SortMode == MIVEZA.TreeView.SortMode.RootText)
						&& (v.Alignment == HorizontalAlignment.Left)
						&& (v.HeaderAlignment == HorizontalAlignment.Left)
						&& (v.HeaderBitmapAlignment == HorizontalAlignment.Right)
						&& (v.BackColor == backColor)
						&& (v.ForeColor == foreColor)
						&& (v.CheckedText.CompareTo("1")==0)
						&& (v.UncheckedText.CompareTo("0")==0)
				)) paramListCount = 13;

			// find appropriate constructor
			int i = 0;
			if (ctor.Length > 0) {
				// Takes the first constructor whose parameter count matches. If none matches, or
				// the type has no public constructors, i ends at ctor.Length and null is returned.
				while (paramListCount != ctor[i].GetParameters().Length) {
					if (++i >= ctor.Length)
						break;
				}
			}
			if (i >= ctor.Length)
				return null;
			// Arguments are added in the constructor's parameter order, so the order here must
			// match the ColumnStyle constructor.
			ArrayList arguments = new ArrayList(paramListCount);
			arguments.Add(v.HeaderText);
			arguments.Add(v.Width);
			arguments.Add(v.Flags);

			// ATTENTION: This has to be in sync with the code above!
			if (paramListCount == 13) {
				arguments.Add(v.MinimalWidth);
				arguments.Add(v.HeaderBitmapIndex);
				arguments.Add(v.SortMode);
				arguments.Add(v.Alignment);
				arguments.Add(v.HeaderAlignment);
				arguments.Add(v.HeaderBitmapAlignment);
				arguments.Add(v.BackColor);
				arguments.Add(v.ForeColor);
				arguments.Add(v.CheckedText);
				arguments.Add(v.UncheckedText);
			}

			return new InstanceDescriptor(ctor[i], arguments);
		}
		// Every other destination type, string included, is handled by the base converter.
		return base.ConvertTo(context, culture, value, destinationType);
	}




}

}
