/*
 * Declares window Location, Size and State alongside an IStateCollection of entries. Init takes a
 * path, a schemas directory and a version; Load returns a bool, while Save returns nothing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MIVEZA.Files
{
	[Guid("FC1AEB5C-B1F0-4515-B464-63849BB1109E")]
	public interface IStateFile
	{
		Point Location{get; set;}
		Size Size{get; set;}
		FormWindowState State{get; set;}
		IStateCollection StatesIf{get;}
		void Init(string pPath, string pSchemasDirectory, string pVersion);
		bool Load();
		void Save();
		IState FindStateIf(string pId);

		string DefaultDirectory{get;}
	}
}
