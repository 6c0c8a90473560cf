namespace MIVEZA.TreeView
{
	/// <include file='Doc/GridStyle.xml' path='doc/type[@name="GridStyle"]/docs/*'/>
	public enum GridStyle
	{
		/// <include file='Doc/GridStyle.xml' path='doc/member[@name="None"]/docs/*'/>
		None = 0,
		/// <include file='Doc/GridStyle.xml' path='doc/member[@name="Vertical"]/docs/*'/>
		Vertical = 1,
		/// <include file='Doc/GridStyle.xml' path='doc/member[@name="Horizontal"]/docs/*'/>
		Horizontal = 2,
		/// <include file='Doc/GridStyle.xml' path='doc/member[@name="Both"]/docs/*'/>
		Both = 3
	}
}
