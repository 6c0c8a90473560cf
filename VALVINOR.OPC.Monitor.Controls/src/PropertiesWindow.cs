/*
 * A single-instance user control shows, in a two-column table of name and value, the properties of
 * the nodes selected in another tree control. UpdateProperties(Control) builds a property set from
 * the selection. For one node it keeps the non-internal properties; for several it keeps only the
 * properties they all share and blanks values that differ.
 * UpdateProperties(ViewPropertyCollection) then fills the table. Only the value cell of an
 * editable property can be edited, and enum values get a drop-down list. Finished edits are
 * checked by property name and announced through GlobalEvents.RaisePropertyChanged.
 */
using System;
using System.Collections.Generic;
using VALVINOR.OPC.Monitor.Auxiliaries;
using System.Collections;
using MIVEZA.TreeView;

namespace VALVINOR.OPC.Monitor.Controls
{
	public class PropertiesWindow : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set by the first constructed window, so other classes can reach it without holding a
		/// reference.
		/// </summary>
		internal static PropertiesWindow Instance { get { return _instance; } }
		private static PropertiesWindow _instance = null;
		private Control treeview;
		private Control control;
		private System.ComponentModel.IContainer components = null;

		public PropertiesWindow()
		{
			// The field is static, so a second construction in the same process throws instead of
			// replacing the first window.
			if (_instance == null)
				_instance = this;
			else
				throw new Exception("the properties window has already been instanciated before");

			InitializeComponent();

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties.Resources));

			treeview = new Control(true);
			treeview.Name = "PropertiesWindowTreeview";
			treeview.IsTable = true;
			treeview.TabIndex = 0;
			treeview.Location = new System.Drawing.Point(0, 0);
			// Top was just set to 0, so the table covers the whole control;
			// PropertiesWindow_SizeChanged repeats this on every resize.
			treeview.Size = new System.Drawing.Size(Width, Height - treeview.Top);
			treeview.ShowHeaders = true;
			treeview.HorizontalScrollbar = true;
			treeview.GridStyle = GridStyle.Both;
			treeview.CellEdit = true;
			treeview.StructureEdit = true;
			treeview.RetryPaste = true;
			treeview.AllowDrop = false;
			treeview.ShowDragHint = false;
			treeview.DefaultContextMenu = false;
			treeview.Sortable = false;
			treeview.OpenEnded = true;
			// Starting widths come from user settings, which treeview_ColumnSizeChanged writes
			// back whenever a column is resized.
			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.PropertiesWindowProperty, Properties.Settings.Default.PropertiesWindowColumnProperty_Width, ForeColor, System.Windows.Forms.HorizontalAlignment.Left));
			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.PropertiesWindowValue, Properties.Settings.Default.PropertiesWindowColumnValue_Width, ForeColor, System.Windows.Forms.HorizontalAlignment.Left));
			// Reordering is off because the edit handlers treat column index 0 as the name and
			// column 1 as the value.
			treeview.ColumnStyles[0].CanReorder = false;
			treeview.ColumnStyles[1].CanReorder = false;
			
			treeview.CellEditing += new CellEditEventHandler(treeview_CellEditing);
			treeview.CellEdited += new CellEditEventHandler(treeview_CellEdited);
			treeview.NodesDeleting += new StructureEditEventHandler(treeview_NodesDeleting);
			treeview.ColumnSizeChanged += new ColumnEventHandler(treeview_ColumnSizeChanged);
			
			treeview.CreateControl();
			Controls.Add(treeview);

			SizeChanged += new EventHandler(PropertiesWindow_SizeChanged);
		}

		private void treeview_NodesDeleting(object sender, StructureEditEventArgs e)
		{
			// Nodes can never be deleted from this table, even though structure editing is
			// enabled.
			e.Cancel = true;
			return;
		}

		private void treeview_ColumnSizeChanged(object sender, ColumnEventArgs e)
		{
			Properties.Settings.Default.PropertiesWindowColumnProperty_Width = treeview.ColumnStyles[0].Width;
			Properties.Settings.Default.PropertiesWindowColumnValue_Width = treeview.ColumnStyles[1].Width;
		}

		private void treeview_CellEditing(object sender, CellEditEventArgs e)
		{
			// Column 0 holds the property name, so only the value column can be edited, and only
			// on nodes that carry a ViewProperty.
			if (e.Node == null || e.Node.UserData == null || e.Column == 0)
			{
				e.Cancel = true;
				return;
			}

			ViewProperty property = e.Node.UserData as ViewProperty;
			if (property == null || !property.IsEditable)
			{
				e.Cancel = true;
				return;
			}

			// Only enum-typed values get a replacement editor. Other types keep the table's
			// default editor, whose text treeview_CellEdited reads as a RichTextBox.
			if (property.ValueIsEnum)
			{
				MIVEZA.TreeView.ComboBox editControl = new MIVEZA.TreeView.ComboBox();
				editControl.BeginUpdate();
				editControl.AllowDrop = false;
				editControl.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
				editControl.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
				editControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				// Each ComboBoxItem pairs localized text from Enums.GetLanguageText with the enum
				// value itself, so the selection carries the real value.
				editControl.DisplayMember = "Name";
				editControl.ValueMember = "Value";
				foreach (Enum value in Enum.GetValues(property.Type))
				{
					Auxiliaries.ComboBoxItem item = new Auxiliaries.ComboBoxItem(Enums.GetLanguageText(value), value);
					editControl.Items.Add(item);
				}
				editControl.EndUpdate();
				
				e.EditControl = editControl;
			}
		}

		private void treeview_CellEdited(object sender, CellEditEventArgs e)
		{
			if (e.Node == null || e.Node.UserData == null || e.Column == 0)
				return;

			ViewProperty property = e.Node.UserData as ViewProperty;
			if (property == null || !property.IsEditable)
				return;

			System.Windows.Forms.ComboBox comboBox = null;
			System.Windows.Forms.RichTextBox richTextBox = null;
			// Only the names listed here raise an event; an edit to any other editable property
			// changes nothing outside the table.
			switch (property.Name)
			{
				case "FolderRefreshMode":
					comboBox = e.EditControl as System.Windows.Forms.ComboBox;
					// The combo-based cases pass on the enum value held by the selected item, not
					// its shown text.
					if (comboBox != null && comboBox.SelectedItem != null && comboBox.SelectedItem is Auxiliaries.ComboBoxItem)
					{
						string propertyName = "FolderRefreshMode";
						GlobalEvents.RaisePropertyChanged(this, Common.GetPropertyLanguageText(propertyName), propertyName, ((Auxiliaries.ComboBoxItem)comboBox.SelectedItem).Value);
					}
					break;

				case "NumericFormat":
					comboBox = e.EditControl as System.Windows.Forms.ComboBox;
					if (comboBox != null && comboBox.SelectedItem != null && comboBox.SelectedItem is Auxiliaries.ComboBoxItem)
					{
						string propertyName = "NumericFormat";
						GlobalEvents.RaisePropertyChanged(this, Common.GetPropertyLanguageText(propertyName), propertyName, ((Auxiliaries.ComboBoxItem)comboBox.SelectedItem).Value);
					}
					break;

				case "BooleanFormat":
					comboBox = e.EditControl as System.Windows.Forms.ComboBox;
					if (comboBox != null && comboBox.SelectedItem != null && comboBox.SelectedItem is Auxiliaries.ComboBoxItem)
					{
						string propertyName = "BooleanFormat";
						GlobalEvents.RaisePropertyChanged(this, Common.GetPropertyLanguageText(propertyName), propertyName, ((Auxiliaries.ComboBoxItem)comboBox.SelectedItem).Value);
					}
					break;

				case "UpdateRate":
					{
						richTextBox = e.EditControl as System.Windows.Forms.RichTextBox;
						int tempValue = 0;
						// Text that does not parse as an integer is ignored without a message. A
						// parsed value must lie in 50..10000 inclusive: 10000 is raised, while 49
						// shows the range error and cancels the edit.
						if (Int32.TryParse(richTextBox.Text, out tempValue))
						{
							if (tempValue >= 50 && tempValue <= 10000)
							{
								string propertyName = "UpdateRate";
								GlobalEvents.RaisePropertyChanged(this, Common.GetPropertyLanguageText(propertyName), propertyName, tempValue);
							}
							else
							{
								System.Windows.Forms.MessageBox.Show(this, Properties.Resources.PropertiesWindowErrorRange + "\n" + 50.ToString() + "..." + 10000.ToString(), AboutBox.AssemblyProduct, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
								e.Cancel = true;
							}
						}
					}
					break;

				case "DefaultItemPath":
					richTextBox = e.EditControl as System.Windows.Forms.RichTextBox;
					// The path text is passed on exactly as typed, including when it is empty.
					GlobalEvents.RaisePropertyChanged(this, Common.GetPropertyLanguageText("DefaultItemPath"), "DefaultItemPath", richTextBox.Text);
					break;

				case "ItemPath":
					richTextBox = e.EditControl as System.Windows.Forms.RichTextBox;
					GlobalEvents.RaisePropertyChanged(this, Common.GetPropertyLanguageText("ItemPath"), "ItemPath", richTextBox.Text);
					break;
			}
		}

		private void PropertiesWindow_SizeChanged(object sender, EventArgs e)
		{
			treeview.Location = new System.Drawing.Point(0, 0);
			treeview.Size = new System.Drawing.Size(Width, Height - treeview.Top);
		}

		public void UpdateProperties(Control Control)
		{
			// Returning early leaves the table empty, since it is cleared first.
			control = Control;
			treeview.Nodes.Clear();
			ViewPropertyCollection props = null;

			if (control.SelectedNodeCount == 1)
			{
				// A single selection must carry a BrowseItem. If the BrowseItem reports IsItem, it
				// must also implement IItem.
				BrowseItem item = Control.SelectedNodes[0].UserData as BrowseItem;
				if (item == null)
					return;

				Monitor.Auxiliaries.IItem clientItem = item as Monitor.Auxiliaries.IItem;
				if (item.IsItem && clientItem == null)
					return;

				ViewPropertyCollection temp = Common.GetNodeProperties(control.SelectedNodes[0]);

				props = new ViewPropertyCollection();
				if (temp != null && temp.Count > 0)
				{
					foreach (ViewProperty p in temp)
					{
						if (!p.IsInternal)
							props.Add(p);
					}
				}
			}
			else if (control.SelectedNodeCount > 1)
			{
				foreach (Node node in control.SelectedNodes)
				{
					ViewPropertyCollection temp = Common.GetNodeProperties(node);
					if (temp == null)
					{
						// If any selected node has no property collection, the table stays empty
						// for the whole selection.
						return;
					}
					else if (props == null)
					{
						props = new ViewPropertyCollection();
						// The first node's collection, cloned, becomes the starting set that later
						// nodes narrow down.
						props = temp.Clone() as ViewPropertyCollection;
					}
					else
					{
						// The loop runs count times with a separate index, because a removal
						// shifts later entries down. Example with three properties where the
						// second is missing: a=0 keeps index 0, a=1 removes at index 1, and a=2
						// checks the former third entry, now at index 1.
						int count = props.Count;
						int index = 0;
						for (int a = 0; a < count; a++)
						{
							if (temp.Contains(props[index].Name) && !props[index].IsInternal)
							{
								if (object.Equals(temp[props[index].Name].Value, props[index].Value))
								{
									index++;
								}
								else
								{
									// Values that differ between nodes are set to null, so the
									// table shows no single value for them.
									props[index].Value = null;
									index++;
								}
							}
							else
							{
								props.Remove(props[index].Name);
							}
						}
					}
				}
			}
			// With no selection, props stays null and the table is simply left cleared.
			UpdateProperties(props);
		}

		public void UpdateProperties(ViewPropertyCollection coll)
		{
			treeview.Nodes.Clear();

			if (coll != null && coll.Count > 0)
			{
				foreach (ViewProperty p in coll)
				{
					// Internal properties are filtered here too, because callers can pass a
					// collection directly to this overload.
					if (!p.IsInternal)
					{
						ArrayList arr = new ArrayList();
						arr.Add(p.TextName);
						arr.Add(p.TextValue);
						Node node = new Node(true, -1, arr);
						// The ViewProperty is stored on the node so the edit handlers can find it
						// again.
						node.UserData = p;
						// Non-editable properties are shown disabled, matching the IsEditable
						// check in the edit handlers.
						node.Disabled = (!p.IsEditable);

						treeview.Nodes.Add(node);
					}
				}
			}
		}

		public void Clear()
		{
			treeview.Nodes.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesWindow));
			this.SuspendLayout();
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "PropertiesWindow";
			this.ResumeLayout(false);
		}
	}
}
