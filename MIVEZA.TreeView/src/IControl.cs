namespace MIVEZA.TreeView
{
	using System;
	using System.Runtime.InteropServices;
	using System.Drawing;

	using IBrowseTextBox = MIVEZA.Forms.IBrowseTextBox;
	using ICommandStack = MIVEZA.Forms.ICommandStack;
	using ITreeViewState = MIVEZA.Files.ITreeViewState;

	/// <include file='Doc/IControl.xml' path='doc/type[@name="IControl"]/docs/*'/>
	[Guid("DC9F16DB-4ECA-44d8-A19A-7B7487690980")]
	public interface IControl
	{
		/// <include file='Doc/IControl.xml' path='doc/member[@name="NodesIf"]/docs/*'/>
		INodeCollection NodesIf { get; }

		/// <include file='Doc/IControl.xml' path='doc/member[@name="CommandStackIf"]/docs/*'/>
		ICommandStack CommandStackIf { get; }

		/// <include file='Doc/IControl.xml' path='doc/member[@name="ColumnStylesIf"]/docs/*'/>
		IColumnStyleCollection ColumnStylesIf { get; }

		/// <include file='Doc/IControl.xml' path='doc/member[@name="ZoomedNodeIf"]/docs/*'/>
		INode ZoomedNodeIf { get; }

		/// <include file='Doc/IControl.xml' path='doc/member[@name="StateIf"]/docs/*'/>
		ITreeViewState get_StateIf();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="StateIf"]/docs/*'/>
		void set_StateIf(ITreeViewState value);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="FontHandle"]/docs/*'/>
		IntPtr get_FontHandle();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="FontHandle"]/docs/*'/>
		void set_FontHandle(IntPtr hFont);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="GetNodeCount(Boolean,Boolean)"]/docs/*'/>
		int GetNodeCount([MarshalAs(UnmanagedType.U1)] bool includeSubTrees, [MarshalAs(UnmanagedType.U1)] bool zoomed);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="GetNodeIf(Int32)"]/docs/*'/>
		INode GetNodeIf(int row);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="ValidateEdit"]/docs/*'/>
		void ValidateEdit();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="EndEdit"]/docs/*'/>
		void EndEdit();

		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetNodeBitmapsSize(Int32,Int32)"]/docs/*'/>
		void SetNodeBitmapsSize(int width, int height);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetNodeBitmap(Int32,System.String)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool SetNodeBitmap(int index, string path);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetNodeBitmap(Int32,System.IntPtr,Int32)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool LoadNodeBitmap(int index, IntPtr hInstance, int resourceID);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetCellBitmapsSize(Int32,Int32)"]/docs/*'/>
		void SetCellBitmapsSize(int width, int height);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetCellBitmap(Int32,System.String)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool SetCellBitmap(int index, string path);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetCellBitmap(Int32,System.IntPtr,Int32)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool LoadCellBitmap(int index, IntPtr hInstance, int resourceID);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetColumnHeaderBitmapsSize(Int32,Int32)"]/docs/*'/>
		void SetColumnHeaderBitmapsSize(int width, int height);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetColumnHeaderBitmap(Int32,System.String)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool SetColumnHeaderBitmap(int index, string path);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetColumnHeaderBitmap(Int32,System.IntPtr,Int32)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool LoadColumnHeaderBitmap(int index, IntPtr hInstance, int resourceID);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetLabelBitmapsSize(Int32,Int32)"]/docs/*'/>
		void SetLabelBitmapsSize(int width, int height);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetLabelBitmap(Int32,System.String)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool SetLabelBitmap(int index, string path);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetLabelBitmap(Int32,System.IntPtr,Int32)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool LoadLabelBitmap(int index, IntPtr hInstance, int resourceID);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="GetSelectedNodeIf(Int32)"]/docs/*'/>
		INode GetSelectedNodeIf(int index);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="AddContextMenuItem(Int32,System.String,Boolean,Boolean)"]/docs/*'/>
		void AddContextMenuItem(int menuID, string text, [MarshalAs(UnmanagedType.U1)] bool enabled, [MarshalAs(UnmanagedType.U1)] bool @checked);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="InsertContextMenuItem(Int32,Int32,System.String,Boolean,Boolean)"]/docs/*'/>
		void InsertContextMenuItem(int nIndex, int menuID, string text, [MarshalAs(UnmanagedType.U1)] bool enabled, [MarshalAs(UnmanagedType.U1)] bool @checked);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="ExpandAll"]/docs/*'/>
		void ExpandAll();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="CollapseAll"]/docs/*'/>
		void CollapseAll();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="BeginUpdate"]/docs/*'/>
		void BeginUpdate();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="EndUpdate"]/docs/*'/>
		void EndUpdate();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="Focus"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool Focus();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="BeginPrint"]/docs/*'/>
		void BeginPrint();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="Print(System.IntPtr,System.Drawing.Rectangle)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool Print(IntPtr hdc, Rectangle drawRectangle);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="EndPrint"]/docs/*'/>
		void EndPrint();

		// event methods of parent form handling menus and toolbar clicks:
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SelectAllClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void SelectAllClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="DeleteClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void DeleteClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="RenameClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void RenameClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="CollapseClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void CollapseClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="ExpandClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void ExpandClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="ExpandAllClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void ExpandAllClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="ZoomInClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void ZoomInClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="ZoomOutClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void ZoomOutClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="RestoreZoomClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void RestoreZoomClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="CopyClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void CopyClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="CutClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void CutClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="PasteClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void PasteClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="InsertClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void InsertClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SortUpClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void SortUpClicked(object sender, EventArgs e);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SortDownClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void SortDownClicked(object sender, EventArgs e);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="OptimizeColumns"]/docs/*'/>
		void OptimizeColumns();

		/// <include file='Doc/IControl.xml' path='doc/member[@name="Find(System.String,FindFlags)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool Find(string findWhat, FindFlags flags);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="Replace(System.String,System.String,FindFlags)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool Replace(string findWhat, string replaceWith, FindFlags flags);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="ReplaceAll(System.String,System.String,FindFlags)"]/docs/*'/>
		int ReplaceAll(string findWhat, string replaceWith, FindFlags flags);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="SortNodesIf(VALVINOR._rapid.AS.TreeView.INode,System.Boolean,Int32)"]/docs/*'/>
		void SortNodesIf(INode parent, [MarshalAs(UnmanagedType.U1)] bool ascending, int column);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="UpdateColors"]/docs/*'/>
		void UpdateColors();

		/// <include file='Doc/IControl.xml' path='doc/member[@name="DeselectAll"]/docs/*'/>
		void DeselectAll();

		/// <include file='Doc/IControl.xml' path='doc/member[@name="GetNodeByIndexIf(Int32)"]/docs/*'/>
		INode GetNodeByIndexIf(int index);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="FindSubstring(System.String,System.String,FindFlags)"]/docs/*'/>
		int FindSubstring(string text, string findWhat, FindFlags flags);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="AllowDrop"]/docs/*'/>
		bool AllowDrop { get; set; }

		/// <include file='Doc/IControl.xml' path='doc/member[@name="BackColor"]/docs/*'/>
		Color get_BackColor();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="BackColor"]/docs/*'/>
		void set_BackColor(Color value);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="ForeColor"]/docs/*'/>
		Color get_ForeColor();
		/// <include file='Doc/IControl.xml' path='doc/member[@name="ForeColor"]/docs/*'/>
		void set_ForeColor(Color value);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="DisposeIf"]/docs/*'/>
		void DisposeIf();

		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetNodeIcon(Int32,System.String)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool LoadNodeIcon(int index, IntPtr hInstance, int resourceID);
		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetCellIcon(Int32,System.String)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool LoadCellIcon(int index, IntPtr hInstance, int resourceID);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetColumnHeaderIcon(Int32,System.String)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool LoadColumnHeaderIcon(int index, IntPtr hInstance, int resourceID);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="SetLabelIcon(Int32,System.String)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool LoadLabelIcon(int index, IntPtr hInstance, int resourceID);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="Name"]/docs/*'/>
		string Name { get; set; }

		/// <include file='Doc/IControl.xml' path='doc/member[@name="RemoveContextMenuItem(Int32)"]/docs/*'/>
		void RemoveContextMenuItem(int nIndex);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="CollapseAllClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void CollapseAllClicked(object sender, EventArgs e);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="FindNodeIf(System.String)"]/docs/*'/>
		INode FindNodeIf(string fullPath);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="MoveUpClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void MoveUpClicked(object sender, EventArgs e);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="MoveDownClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void MoveDownClicked(object sender, EventArgs e);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="ReplaceSubstring(System.String,System.String,System.String,FindFlags,System.Boolean)"]/docs/*'/>
		int ReplaceSubstring(ref string text, string findWhat, string replaceWith, FindFlags flags, [MarshalAs(UnmanagedType.U1)] bool all);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="CallGarbageCollector"]/docs/*'/>
		void CallGarbageCollector();

		/// <include file='Doc/IControl.xml' path='doc/member[@name="IsEditable(Int32,Int32)"]/docs/*'/>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEditable(int row, int column);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="PrintEx(System.IntPtr,System.Drawing.Rectangle,Int32@)"]/docs/*'/>
		[return: MarshalAs(UnmanagedType.U1)]
		bool PrintEx(IntPtr hdc, Rectangle drawRectangle, ref int usedHeight);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="ExpandRecursiveClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void ExpandRecursiveClicked(object sender, EventArgs e);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="CollapseRecursiveClicked(System.Object,System.EventArgs)"]/docs/*'/>
		void CollapseRecursiveClicked(object sender, EventArgs e);

		/// <include file='Doc/IControl.xml' path='doc/member[@name="InsertPopupContextMenuItem(Int32,Int32,Int32,System.String,Boolean,Boolean)"]/docs/*'/>
		void InsertPopupContextMenuItem(int nIndex, int nSubIndex, int menuID, string text, [MarshalAs(UnmanagedType.U1)] bool enabled, [MarshalAs(UnmanagedType.U1)] bool @checked);
	}
}
