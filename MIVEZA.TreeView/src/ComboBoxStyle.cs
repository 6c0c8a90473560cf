namespace MIVEZA.TreeView
{
	/// <include file='Doc/ComboBoxStyle.xml' path='doc/type[@name="ComboBoxStyle"]/docs/*'/>
	public enum ComboBoxStyle
	{
		/// <include file='Doc/ComboBoxStyle.xml' path='doc/member[@name="Simple"]/docs/*'/>
		Simple = 0,
		/// <include file='Doc/ComboBoxStyle.xml' path='doc/member[@name="DropDown"]/docs/*'/>
		DropDown = 1,
		/// <include file='Doc/ComboBoxStyle.xml' path='doc/member[@name="DropDownList"]/docs/*'/>
		DropDownList = 2
	}
}
