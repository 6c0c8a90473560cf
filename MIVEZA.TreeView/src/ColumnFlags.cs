namespace MIVEZA.TreeView
{
	/// <include file='Doc/ColumnFlags.xml' path='doc/type[@name="ColumnFlags"]/docs/*'/>
	[System.Flags]
	public enum ColumnFlags
	{
		/// <include file='Doc/ColumnFlags.xml' path='doc/member[@name="None"]/docs/*'/>
		None = 0,
		/// <include file='Doc/ColumnFlags.xml' path='doc/member[@name="Mergable"]/docs/*'/>
		Mergable = 0x1,
		/// <include file='Doc/ColumnFlags.xml' path='doc/member[@name="FixedPosition"]/docs/*'/>
		FixedPosition = 0x2,
		/// <include file='Doc/ColumnFlags.xml' path='doc/member[@name="FixedWidth"]/docs/*'/>
		FixedWidth = 0x4,
		/// <include file='Doc/ColumnFlags.xml' path='doc/member[@name="CheckBoxes"]/docs/*'/>
		CheckBoxes = 0x8,
		/// <include file='Doc/ColumnFlags.xml' path='doc/member[@name="NoToolTips"]/docs/*'/>
		NoToolTips = 0x10
	}
}
