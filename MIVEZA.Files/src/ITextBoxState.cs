/*
 * Text box state reduced to a single read-write Text string.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MIVEZA.Files
{
	[Guid("FE35FCDF-9772-4af0-8B5C-9FE7514085EA")]
	public interface ITextBoxState
	{
		string Text{get; set; }
	}
}
