/*
 * Lets the user search a local or remote machine for OPC servers and connect the ones picked from
 * the results. The search button asks the TsOpc browser for Data Access 2.0, Data Access 3.0 and
 * Alarms and Events 1.0 servers. It merges the three answers by server name into one row per
 * server and fills a tree with them. Each row carries ServerType flags that Connect later reads to
 * build Server objects. The selection drives the connectStatusOk flag, which is announced through
 * ConnectStatusChanged only once Activated is true. The last location and up to ten recent remote
 * addresses are kept in application settings.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using VALVINOR.OPC.Monitor.Auxiliaries;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;
using MIVEZA.TreeView;

using TsOpcNet;
using Resources = VALVINOR.OPC.MonitorData.Properties.Resources;

namespace VALVINOR.OPC.MonitorData
{
	#region Definition of class ConnectServer

	/// <summary>
	/// User control for connecting opc server.
	/// </summary>
	public partial class ConnectServer : System.Windows.Forms.UserControl, IConnectServer
	{
        public const string LOCALHOST = "localhost";

        public event EventHandler ConnectStatusChanged;
        public event EventHandler ServerSelected;

        /// <summary>
        /// Results tree, built in code in the constructor rather than by the designer; every
        /// search, selection and connect step reads it.
        /// </summary>
        private MIVEZA.TreeView.Control treeview = null;
		/// <summary>
		/// One browser instance reused for all three ListServers queries of every search.
		/// </summary>
		TsOpcBrowse opcBrowser = new TsOpcBrowse();
        /// <summary>
        /// Recent remote locations, loaded from settings in the constructor and written back when a
        /// new remote location is searched; never null after construction.
        /// </summary>
        private StringCollection collRecentUrls;
        /// <summary>
        /// True when at least one row is selected and every selected row carries UserData;
        /// double-click and ConnectStatusOk report it.
        /// </summary>
        private bool connectStatusOk = false;
        /// <summary>
        /// While false, changes of connectStatusOk are tracked but ConnectStatusChanged is not
        /// raised.
        /// </summary>
        private bool activated = false;

        /// <summary>
        /// Optional tree of servers already in use; Connect skips a server whose OPC path already
        /// appears among its top-level nodes.
        /// </summary>
        private MIVEZA.TreeView.Control serverBrowserControl = null;

        public MIVEZA.TreeView.Control ServerBrowserControl
        {
            get { return serverBrowserControl; }
            set { serverBrowserControl = value; }
        }

		#region Constructor

		/// <summary>
		/// c'tor
		/// </summary>
		public ConnectServer()
		{
			InitializeComponent();

            // Resource lookups for the texts below go through Properties.Resources, not through
            // the designer resources of this control.
            System.ComponentModel.ComponentResourceManager rm = new System.ComponentModel.ComponentResourceManager(typeof(VALVINOR.OPC.MonitorData.Properties.Resources));

            // Placed under the separator line drawn at y 135 by OnPaint, with the same 582 pixel
            // width as the drawn lines.
            treeview = new MIVEZA.TreeView.Control(true);
            treeview.Location = new Point(5, 143);
            treeview.Size = new Size(582, 327);
            treeview.Sortable = true;
            treeview.IsTable = false;
            treeview.GridStyle = GridStyle.Horizontal;
            treeview.MultipleSelection = true;
            treeview.SelectionChanged += new EventHandler(treeview_SelectionChanged);
            treeview.DoubleClickEdit = false;
            treeview.NodeDoubleClick += new TreeEventHandler(treeview_NodeDoubleClick);
            treeview.CellEdit = false;
            treeview.StructureEdit = false;
            
            // Four columns in the order of each row's cell list: name, then DA 2.0, DA 3.0 and AE
            // markers; widths are 380 + 50 + 50 + 50 = 530 pixels.
            MIVEZA.TreeView.ColumnStyle cs = new MIVEZA.TreeView.ColumnStyle();
            cs.HeaderText = rm.GetString("ConnectServer_Name");
            cs.Width = 380;
            cs.Alignment = HorizontalAlignment.Left;
            cs.SortMode = SortMode.AllText;
            treeview.ColumnStyles.Add(cs);

            cs = new MIVEZA.TreeView.ColumnStyle();
            cs.HeaderText = rm.GetString("ConnectServer_DA2");
            cs.Width = 50;
            cs.Alignment = HorizontalAlignment.Center;
            cs.SortMode = SortMode.AllText;
            treeview.ColumnStyles.Add(cs);

            cs = new MIVEZA.TreeView.ColumnStyle();
            cs.HeaderText = rm.GetString("ConnectServer_DA3");
            cs.Width = 50;
            cs.Alignment = HorizontalAlignment.Center;
            cs.SortMode = SortMode.AllText;
            treeview.ColumnStyles.Add(cs);

            cs = new MIVEZA.TreeView.ColumnStyle();
            cs.HeaderText = rm.GetString("ConnectServer_AE");
            cs.Width = 50;
            cs.Alignment = HorizontalAlignment.Center;
            cs.SortMode = SortMode.AllText;
            treeview.ColumnStyles.Add(cs);

            ArrayList al = new ArrayList();
            al.Add("1");
            al.Add("2");
            al.Add("3");
            al.Add("4");

            // A throwaway row with four cells is added, sorted once on column 0 and then removed,
            // so the tree starts empty and disabled until a search fills it.
            treeview.Nodes.Add(new Node(true, al));
            treeview.SortNodes(null, true, 0);
            treeview.Nodes.Clear();
            treeview.Enabled = false;
            treeview.CreateControl();

            Controls.Add(treeview);
            
            this.lblConnect.Text = rm.GetString("ConnectServer_Heading");
            this.lblLocation.Text = rm.GetString("ConnectServer_Location");
            this.rbLocal.Text = rm.GetString("ConnectServer_Local");
            this.rbRemote.Text = rm.GetString("ConnectServer_Remote");
            this.btnSearch.Text = rm.GetString("ConnectServer_Search");
            this.btnReset.Text = rm.GetString("ConnectServer_Reset");

            // An empty or missing stored list is replaced by a new collection so later Contains
            // and Add calls need no null check.
            collRecentUrls = Properties.Settings.Default.RecentUrls;
            if ((collRecentUrls != null) && (collRecentUrls.Count > 0))
            {
                foreach (string url in collRecentUrls)
                    this.cmbLocation.Items.Add(url);
            }
            else
                collRecentUrls = new StringCollection();

            // Restores the radio choice and typed location of the last search; setting rbRemote
            // also fires rbRemote_CheckedChanged, which enables or disables the combo box.
            this.rbLocal.Checked = Properties.Settings.Default.LastSearchLocal;
            this.rbRemote.Checked = !Properties.Settings.Default.LastSearchLocal;
            this.cmbLocation.Text = Properties.Settings.Default.LastLocation;
        }

        /// <summary>
        /// Double-clicking a row only signals ServerSelected when the current selection holds only
        /// server rows; it does not connect anything itself.
        /// </summary>
        private void treeview_NodeDoubleClick(object sender, TreeEventArgs e)
        {
            if (connectStatusOk && (ServerSelected != null))
                ServerSelected(this, EventArgs.Empty);
        }

        public bool ConnectStatusOk
		{
            get 
            {
                return this.connectStatusOk;
            }
		}

        /// <summary>
        /// A selection counts as connectable only if every selected node has UserData, which search
        /// sets on server rows but not on their detail child rows; selecting a server plus one of
        /// its detail rows therefore gives false. The event fires only when the flag actually
        /// flips, including the drop to false when nothing is selected.
        /// </summary>
        void treeview_SelectionChanged(object sender, EventArgs e)
        {
            if (treeview.SelectedNodeCount > 0)
            {
                bool connected = true;
                
                foreach (Node node in treeview.SelectedNodes)
                    if (node.UserData == null)
                    {
                        connected = false;
                        break;
                    }

                if (connected != this.connectStatusOk)
                {
                    this.connectStatusOk = connected;
                    this.OnConnectStatusChanged();
                }
            }
            else if (this.connectStatusOk)
            {
                this.connectStatusOk = false;
                this.OnConnectStatusChanged();
            }
        }

        /// <summary>
        /// Suppressed until Activated is set, so status changes made before then are only seen
        /// through ConnectStatusOk.
        /// </summary>
        private void OnConnectStatusChanged()
        {
            if ((ConnectStatusChanged != null) && activated)
                ConnectStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Draws three horizontal separator lines (y 20, 135 and 451, x 5 to 586) in the fore color
        /// into an offscreen bitmap the size of the control, then copies only the clip rectangle
        /// onto the screen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.IsDisposed)
            {
                Image image = new Bitmap(Width, Height);
                Graphics gr = Graphics.FromImage(image);

                SolidBrush brush = new SolidBrush(ForeColor);
                Pen pen = new Pen(brush);

                gr.DrawLine(pen, 5, 20, 586, 20);
                gr.DrawLine(pen, 5, 135, 586, 135);
                gr.DrawLine(pen, 5, 451, 586, 451);

                e.Graphics.DrawImage(image, e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle, GraphicsUnit.Pixel);

                image.Dispose();
                gr.Dispose();
                brush.Dispose();
                pen.Dispose();
            }
            base.OnPaint(e);
        }

        public bool Activated
        {
            get
            {
                return activated;
            }
            set
            {
                // Turning activation on with exactly one selected row forces the status to true
                // and announces it, without rechecking that row's UserData; any other assignment
                // just stores the value.
                if (value && (!activated) && (treeview.SelectedNodeCount == 1))
                {
                    this.connectStatusOk = true;
                    this.activated = true;
                    this.OnConnectStatusChanged();
                }
                else
                    this.activated = value;
            }
        }

        /// <summary>
        /// Clear all window contents
        /// </summary>
        public void Clear()
        {
            // Returns the control to its pre-search state: tree empty and disabled, search
            // possible, reset not, location box usable only for a remote search.
            treeview.DeselectAll();
            treeview.Nodes.Clear();
            treeview.Enabled = false;

            this.btnSearch.Enabled = true;
            this.btnReset.Enabled = false;
            this.rbLocal.Enabled = true;
            this.rbRemote.Enabled = true;
            this.cmbLocation.Enabled = this.rbRemote.Checked;
        }

		/// <summary>
		/// Connect the selected opc server items in the treeview.
		/// </summary>
		/// <returns>True, if all selected treeview nodes are valid servers.</returns>
        public bool Connect()
        {
            // Returns true once the loop over the selection finishes, even when some servers were
            // skipped as duplicates; a missing selection or a row without ServerType data returns
            // false after logging, but servers built earlier in the loop are kept.
            bool result = false;

            try
            {
                this.Cursor = Cursors.WaitCursor;

                if ((treeview.SelectedNodes != null) && (treeview.SelectedNodes.Length > 0))
                {
                    foreach (Node node in this.treeview.SelectedNodes)
                    {
                        string name = node.GetText(0);

                        // Detail child rows have no ServerType UserData, so selecting one aborts
                        // the whole loop through the ReturnException below.
                        if (node.UserData is ServerType)
                        {
                            ServerType servertype = (ServerType)node.UserData;
                            bool wos = false;
                            bool storage = false;

                            // The flags set during search are turned into the two booleans passed
                            // to Server; for example a row listed only under AE 1.0 has just
                            // Storage, giving wos false and storage true.
                            if ((servertype & ServerType.WriteOnly) == ServerType.WriteOnly)
                                wos = true;
                            if ((servertype & ServerType.Storage) == ServerType.Storage)
                                storage = true;

                            // The location comes from the radio buttons and combo box as they are
                            // now, not as they were when the search ran.
                            string location = rbLocal.Checked ? LOCALHOST : cmbLocation.Text;

                            if ((serverBrowserControl != null) && (serverBrowserControl.Nodes != null) && (serverBrowserControl.Nodes.Count > 0))
                            {
                                bool already = false;
                                string path = "OPC://" + location + "/" + name;
                                foreach (Node item in serverBrowserControl.Nodes)
                                {
                                    if (item.FullPath == path)
                                    {
                                        already = true;
                                        break;
                                    }
                                }
                                if (already)
                                {
                                    Logger.AddMessage(this, "Server cannot be connected, because it is already in server list: " + path, LogLevel.Error);
                                    continue;
                                }
                            }
                            // Constructed with the server name, location, both flags and true; the
                            // object is not kept by this control.
                            new Server(name, location, wos, storage, true);
                        }
                        else
                            throw new ReturnException("OPC/ConnectServer: server does not have correct UserData");
                    }
                    result = true;
                }
                else
                    throw new ReturnException("OPC/ConnectServer: no server selected in treeview");
            }
            catch (ReturnException ex)
            {
                // Both handlers log at Info level and fall through, so the wait cursor is always
                // reset before returning.
                Logger.AddMessage(this, ex.Reason, LogLevel.Info);
                result = false;
            }
            catch (Exception ex)
            {
                Logger.AddMessage(this, ex.Message, LogLevel.Info);
                result = false;
            }
            this.Cursor = Cursors.Default;

            return result;
        }
		#endregion

        #region Control/Button events
        private void btnReset_Click(object sender, EventArgs e)
        {
            Clear();
        }

        /// <summary>
        /// Validates the location, saves it, lists servers for the three specifications, merges
        /// them into rows and fills the tree; any exception clears the control and shows an error,
        /// and the finally block always ends the tree update, saves settings and hides the wait
        /// message, even after the early return for an empty remote location.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                treeview.BeginUpdate();

                // Check, if remote server has been selected, but location is empty
                if (rbRemote.Checked && (cmbLocation.Text.Trim() == ""))
                {
                    Clear();
                    MessageBox.Show(this, Properties.Resources.ConnectServer_ErrorRemote, Properties.Resources.ConnectServer_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Save settings
                Properties.Settings.Default.LastSearchLocal = rbLocal.Checked;
                // Stored before the search runs, so a failed search still remembers the location
                // once finally saves settings.
                Properties.Settings.Default.LastLocation = cmbLocation.Text;

                // Wait message
                WaitMessageForm.ShowWaitMessage(Resources.ConnectServer_WaitReason, this);
                
                // disable controls
                this.rbLocal.Enabled = false;
                // All inputs stay disabled until the search ends; success enables only Reset, and
                // failure calls Clear, which enables Search again.
                this.rbRemote.Enabled = false;
                this.cmbLocation.Enabled = false;
                this.btnSearch.Enabled = false;
                this.btnReset.Enabled = false;

                TsOpcComputerInfo ci;
                if (rbLocal.Checked)
                {
                    ci = new TsOpcComputerInfo(LOCALHOST);
                }
                else
                {
                    ci = new TsOpcComputerInfo(cmbLocation.Text);
                    // Only new remote locations are added; once the collection passes 10 entries
                    // its first entry is removed, so with 10 stored, adding an 11th drops index 0
                    // and leaves 10.
                    if (!collRecentUrls.Contains(cmbLocation.Text))
                    {
                        collRecentUrls.Add(cmbLocation.Text);
                        cmbLocation.Items.Add(cmbLocation.Text);
                        if (collRecentUrls.Count > 10)
                            collRecentUrls.RemoveAt(0);
                        Properties.Settings.Default.RecentUrls = collRecentUrls;
                    }
                }

                // One shared array and table are reused for the three queries;
                // AddServersToHashTable reads spec[0] to decide which marker column to set, and a
                // failed query throws into the catch below.
                TsOpcSpecification[] spec = new TsOpcSpecification[1];
                Hashtable ht = new Hashtable();

                spec[0] = TsOpcSpecification.OPC_DA_20;
                if (!AddServersToHashTable(ci, spec, ht))
                    return;

                spec[0] = TsOpcSpecification.OPC_DA_30;
                if (!AddServersToHashTable(ci, spec, ht))
                    return;

                spec[0] = TsOpcSpecification.OPC_AE_10;
                if (!AddServersToHashTable(ci, spec, ht))
                    return;

                NodeCollection nodecoll = new NodeCollection();

                if (ht.Count > 0)
                {
                    foreach (DictionaryEntry entry in ht)
                    {
                        ServerInfo info = entry.Value as ServerInfo;
                        if (info != null)
                        {
                            ArrayList list = new ArrayList();
                            list.Add(info.Name);
                            list.Add(info.DA2);
                            list.Add(info.DA3);
                            list.Add(info.AE);

                            // DA 2.0 or DA 3.0 support sets WriteOnly and AE 1.0 support sets
                            // Storage; Connect reads these flags back from UserData. Unmarked
                            // columns stay as the empty string from ServerInfo, so Contains finds
                            // nothing there.
                            ServerType st = 0;
                            if (info.DA2.Contains("ü") || info.DA3.Contains("ü"))
                                st |= ServerType.WriteOnly;
                            if (info.AE.Contains("ü"))
                                st |= ServerType.Storage;

                            Node node = new Node(false, list);
                            node.UserData = st;

                            // The name cell keeps a copy of the control font while the three
                            // marker cells get their own Wingdings instances, each a separate
                            // clone, in the same order as the four columns.
                            node.CellStyles = new CellStyleCollection();
                            CellStyle cs1 = new CellStyle();
                            cs1.Font = Font.Clone() as System.Drawing.Font;
                            CellStyle cs2 = new CellStyle();
                            cs2.Font = new Font("Wingdings", 10, FontStyle.Bold);

                            node.CellStyles.Add(cs1);
                            node.CellStyles.Add(cs2);
                            node.CellStyles.Add(cs2.Clone() as CellStyle);
                            node.CellStyles.Add(cs2.Clone() as CellStyle);

                            // Description, GUID and vendor go into three child rows, each a single
                            // labelled text, with no UserData.
                            Node info_node;
                            info_node = new Node(true, -1, Resources.ConnectServer_Description + ": " + info.Description);
                            node.Nodes.Add(info_node);
                            info_node = new Node(true, -1, Resources.ConnectServer_Guid + ": " + info.Guid);
                            node.Nodes.Add(info_node);
                            info_node = new Node(true, -1, Resources.ConnectServer_Vendor + ": " + info.Vendor);
                            node.Nodes.Add(info_node);

                            nodecoll.Add(node);
                            node.CollapseAll();
                        }
                    }
                }

                // With no servers found the tree stays disabled and empty, but Reset is still
                // enabled below.
                if (nodecoll.Count > 0)
                {
                    this.treeview.Enabled = true;
                    this.treeview.Nodes.AddRange(nodecoll);
                    this.treeview.CollapseAll();
                    this.treeview.SortNodes(null, true, 0);
                }
                this.btnReset.Enabled = true;
            }
            catch (Exception ex)
            {
                Clear();
                Logger.AddMessage(this, "OPC/ConnectServer " + ex.Message, LogLevel.Info);
                WaitMessageForm.HideWaitMessage();
                MessageBox.Show(this, ex.Message + "\n\n" + Resources.ConnectServer_ErrorResultSearchHint, Resources.ConnectServer_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.treeview.EndUpdate();
                Properties.Settings.Default.Save();
                WaitMessageForm.HideWaitMessage();
            }
        }
        #endregion // Control/Button events

        /// <summary>
        /// Merged record for one server name across the three queries; every string starts empty so
        /// unmarked specification columns read as "".
        /// </summary>
        private class ServerInfo
        {
            private string mHost = "";
            public string Host
            {
                get { return mHost; }
                set { mHost = value; }
            }
            private string mName = "";
            public string Name
            {
                get { return mName; }
                set { mName = value; }
            }
            private string mDescription = "";
            public string Description
            {
                get { return mDescription; }
                set { mDescription = value; }
            }
            private string mVendor = "";
            public string Vendor
            {
                get { return mVendor; }
                set { mVendor = value; }
            }
            private string mGuid = "";
            public string Guid
            {
                get { return mGuid; }
                set { mGuid = value; }
            }
            private string mDA2 = "";
            public string DA2
            {
                get { return mDA2; }
                set { mDA2 = value; }
            }
            private string mDA3 = "";
            public string DA3
            {
                get { return mDA3; }
                set { mDA3 = value; }
            }
            private string mAE = "";
            public string AE
            {
                get { return mAE; }
                set { mAE = value; }
            }
        }

        /// <summary>
        /// Lists the servers of one specification on the given machine and merges them into ht
        /// keyed by server name, creating a record on first sight and marking the column for
        /// spec[0]; for example a server returned by both the DA 2.0 and DA 3.0 queries ends with
        /// DA2 and DA3 both set. A failed listing throws with the browser's description; an empty
        /// or null list leaves ht unchanged.
        /// </summary>
        private bool AddServersToHashTable(TsOpcComputerInfo ci, TsOpcSpecification[] spec, Hashtable ht)
        {
            TsOpcServerInfo[] list;
            TsOpcResult tsresult = opcBrowser.ListServers(spec, out list, ci);

            if (!tsresult.IsSuccess())
                throw new Exception("OPC/ConnectServer - " + Resources.ConnectServer_ErrorResultSearch + "\n" + tsresult.Description() + "\n" + tsresult.ToString());

            if ((list == null) || (list.Length == 0))
                return true;

            ServerInfo info;
            foreach (TsOpcServerInfo si in list)
            {
                // Host, description, GUID and vendor come from whichever query first returns the
                // name; later queries only add their marker.
                if (!ht.ContainsKey(si.ServerName))
                {
                    info = new ServerInfo();
                    info.Host = ci.ComputerName;
                    info.Name = si.ServerName;
                    info.Description = si.Description;
                    info.Guid = si.ServerGuid.ToString();
                    info.Vendor = si.VendorInfo;

                    ht.Add(si.ServerName, info);
                }
                else
                {
                    // An existing key whose value is not a ServerInfo is treated as an error
                    // rather than overwritten.
                    info = ht[si.ServerName] as ServerInfo;
                    if (info == null)
                        throw new Exception("OPC/ConnectServer - error hashtable");
                }

                // Only the first array element is read, so callers must pass one specification at
                // a time.
                if (spec[0] == TsOpcSpecification.OPC_DA_20)
                    info.DA2 = "ü";

                if (spec[0] == TsOpcSpecification.OPC_DA_30)
                    info.DA3 = "ü";

                if (spec[0] == TsOpcSpecification.OPC_AE_10)
                    info.AE = "ü";
            }

            return true;
        }

        /// <summary>
        /// The location box is enabled and focused only for a remote search; the local search
        /// always uses localhost.
        /// </summary>
        private void rbRemote_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRemote.Checked)
            {
                this.cmbLocation.Enabled = true;
                this.cmbLocation.Focus();
            }
            else
                this.cmbLocation.Enabled = false;
        }

        private void ConnectServer_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private void ConnectServer_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

    }
	#endregion // Definition of class ConnectServer
}
