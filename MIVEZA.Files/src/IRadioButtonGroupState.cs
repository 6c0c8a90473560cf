/*
 * Exposes a radio-button group's state as one read-write integer Selection.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MIVEZA.Files
{
	[Guid("F8CA895A-A653-49d2-B85C-B39A53912930")]
	public interface IRadioButtonGroupState
	{
		int Selection{get; set;}
	}
}
