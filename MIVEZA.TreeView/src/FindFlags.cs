namespace MIVEZA.TreeView
{
	/// <include file='Doc/FindFlags.xml' path='doc/type[@name="FindFlags"]/docs/*'/>
	[System.Flags]
	public enum FindFlags
	{
		/// <include file='Doc/FindFlags.xml' path='doc/member[@name="None"]/docs/*'/>
		None = 0,
		/// <include file='Doc/FindFlags.xml' path='doc/member[@name="MatchCase"]/docs/*'/>
		MatchCase = 1,
		/// <include file='Doc/FindFlags.xml' path='doc/member[@name="WholeWordOnly"]/docs/*'/>
		WholeWordOnly = 2,
		/// <include file='Doc/FindFlags.xml' path='doc/member[@name="SearchUp"]/docs/*'/>
		SearchUp = 4,
		/// <include file='Doc/FindFlags.xml' path='doc/member[@name="RegularExpression"]/docs/*'/>
		RegularExpression = 8,
		/// <include file='Doc/FindFlags.xml' path='doc/member[@name="Recursive"]/docs/*'/>
		Recursive = 32,
		/// <include file='Doc/FindFlags.xml' path='doc/member[@name="WrapAround"]/docs/*'/>
		WrapAround = 256
	}
}
