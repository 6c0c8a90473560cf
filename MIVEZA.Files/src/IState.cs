/*
 * Base state contract holding only a read-write string ID; IVersatileState extends it.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	[Guid("83F0566C-CDCB-45f2-956A-A5CCF5D4F84F")]
	public interface IState
	{
		string ID{get; set;}
	}
}
