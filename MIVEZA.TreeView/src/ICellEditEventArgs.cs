namespace MIVEZA.TreeView
{

	/// <include file='Doc/ICellEditEventArgs.xml' path='doc/type[@name="ICellEditEventArgs"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("B0F59835-824C-4be2-9DD6-FAB0D488E0A3")]
	public interface ICellEditEventArgs
	{
		/// <include file='Doc/ICellEditEventArgs.xml' path='doc/member[@name="NodeIf"]/docs/*'/>
		INode NodeIf { get; }

		/// <include file='Doc/ICellEditEventArgs.xml' path='doc/member[@name="SetComboBoxEditControl(VALVINOR._rapid.AS.TreeView.IComboBox)"]/docs/*'/>
		void SetComboBoxEditControl(IComboBox control);

		/// <include file='Doc/ICellEditEventArgs.xml' path='doc/member[@name="SetBrowseTextBoxEditControl(MIVEZA.Forms.IBrowseTextBox)"]/docs/*'/>
		void SetBrowseTextBoxEditControl(MIVEZA.Forms.IBrowseTextBox control);

		/// <include file='Doc/ICellEditEventArgs.xml' path='doc/member[@name="GetComboBoxEditControlIf"]/docs/*'/>
		IComboBox GetComboBoxEditControlIf();
	}
}
