namespace MIVEZA.TreeView
{
	/// <include file='Doc/CellFlags.xml' path='doc/type[@name="CellFlags"]/docs/*'/>
	[System.Flags]
	public enum CellFlags
	{
		/// <include file='Doc/CellFlags.xml' path='doc/member[@name="None"]/docs/*'/>
		None = 0,
		/// <include file='Doc/CellFlags.xml' path='doc/member[@name="ReadOnly"]/docs/*'/>
		ReadOnly = 1
	}
}
