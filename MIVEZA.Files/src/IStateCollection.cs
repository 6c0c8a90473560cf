/*
 * Index-based collection of IState items, also searchable by ID string.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	[Guid("28780C3F-ABAC-4acf-B9C3-3A6E85C997D8")]
	public interface IStateCollection
	{
		int Count{get;}
		/// <summary>
		/// Explicit get_/set_ methods stand in for an indexer.
		/// </summary>
		IState get_ItemIf(int pIndex);
		void set_ItemIf(int pIndex, IState pItem);

		void Clear();
		void RemoveAt(int pIndex);
		void Add(IState pItem);

		int IndexOf(string pId);
		IState FindIf (string pId);
	}
}
