/*
 * Extends IState with string properties read and written by name, an Init taking an ID, and
 * ClearProperties.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	[Guid("A5F5EB81-E50A-44cd-AA8B-33AC1EACFD3B")]
	public interface IVersatileState: IState
	{
		void Init(string pId);
		string GetProperty(string pName);
		void SetProperty(string pName, string pVal);
		void ClearProperties();
	}
}
