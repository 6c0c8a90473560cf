namespace MIVEZA.TreeView {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    
    
    public partial class Control : UserControl, IControl {
        
        // Backing delegates of the events below and of those in Control.Events.cs.
        private CellEditEventHandler kh, kj, kk;
        private CellValidatingEventHandler ki;
        private StructureEditEventHandler kl, km, kn, ko, kr, ks, kt;
        private InsertEventHandler kp, kq;
        private TreeEventHandler ku, kv, kw, kx, ky, lh, ll;
        private EventHandler kz, la, le, lf, li, lj, lk;
        private MenuClickEventHandler lb;
        private SortEventHandler lc, ld;
        private KeyEventHandler lg;
        private CompareNodesEventHandler lm;
        private ToolTipEventHandler ln;
        private ColumnEventHandler lo;
        private VirtualNodeEventHandler lp;
        private ClipboardEventHandler lq;
        
        public event CellEditEventHandler CellEditing {
            add {
                // Combine and Remove build a new delegate each time, and the result is stored
                // without locking. Two threads adding handlers at once can lose one of them.
                this.kh = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Combine(this.kh, value)));
            }
            remove {
                // Removing a handler that was never added leaves the field unchanged. Removing the
                // last one sets it back to null, which the raise_ methods test for.
                this.kh = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Remove(this.kh, value)));
            }
        }
        
        protected void raise_CellEditing(object value0, CellEditEventArgs value1) {
            // The delegate field is copied to a local before the null check. A handler removed on
            // another thread between the check and the call then cannot cause a null call. Every
            // raise_ method below follows the same pattern.
            CellEditEventHandler handler = this.kh;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event CellValidatingEventHandler CellValidating {
            add {
                this.ki = ((MIVEZA.TreeView.CellValidatingEventHandler)(System.Delegate.Combine(this.ki, value)));
            }
            remove {
                this.ki = ((MIVEZA.TreeView.CellValidatingEventHandler)(System.Delegate.Remove(this.ki, value)));
            }
        }
        
        protected void raise_CellValidating(object value0, CellValidatingEventArgs value1) {
            CellValidatingEventHandler handler = this.ki;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event CellEditEventHandler CellEdited {
            add {
                this.kj = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Combine(this.kj, value)));
            }
            remove {
                this.kj = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Remove(this.kj, value)));
            }
        }
        
        protected void raise_CellEdited(object value0, CellEditEventArgs value1) {
            CellEditEventHandler handler = this.kj;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event CellEditEventHandler CellEditCancelled {
            add {
                this.kk = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Combine(this.kk, value)));
            }
            remove {
                this.kk = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Remove(this.kk, value)));
            }
        }
        
        protected void raise_CellEditCancelled(object value0, CellEditEventArgs value1) {
            CellEditEventHandler handler = this.kk;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler NodesDeleting {
            add {
                this.kl = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.kl, value)));
            }
            remove {
                this.kl = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.kl, value)));
            }
        }
        
        /// <summary>
        /// For each Deleting, Cutting, Copying, Inserting and Sorting event, the args object passed
        /// here goes on to the handlers. Any flag a handler sets can only be read back from that
        /// same instance after this returns.
        /// </summary>
        protected void raise_NodesDeleting(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.kl;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler NodesDeleted {
            add {
                this.km = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.km, value)));
            }
            remove {
                this.km = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.km, value)));
            }
        }
        
        protected void raise_NodesDeleted(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.km;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler NodesCutting {
            add {
                this.kn = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.kn, value)));
            }
            remove {
                this.kn = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.kn, value)));
            }
        }
        
        protected void raise_NodesCutting(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.kn;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler NodesCut {
            add {
                this.ko = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.ko, value)));
            }
            remove {
                this.ko = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.ko, value)));
            }
        }
        
        protected void raise_NodesCut(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.ko;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event InsertEventHandler NodesInserted {
            add {
                this.kp = ((MIVEZA.TreeView.InsertEventHandler)(System.Delegate.Combine(this.kp, value)));
            }
            remove {
                this.kp = ((MIVEZA.TreeView.InsertEventHandler)(System.Delegate.Remove(this.kp, value)));
            }
        }
        
        protected void raise_NodesInserted(object value0, InsertEventArgs value1) {
            InsertEventHandler handler = this.kp;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event InsertEventHandler NodesInserting {
            add {
                this.kq = ((MIVEZA.TreeView.InsertEventHandler)(System.Delegate.Combine(this.kq, value)));
            }
            remove {
                this.kq = ((MIVEZA.TreeView.InsertEventHandler)(System.Delegate.Remove(this.kq, value)));
            }
        }
        
        protected void raise_NodesInserting(object value0, InsertEventArgs value1) {
            InsertEventHandler handler = this.kq;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler QueryDropNodes {
            add {
                this.kr = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.kr, value)));
            }
            remove {
                this.kr = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.kr, value)));
            }
        }
        
        protected void raise_QueryDropNodes(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.kr;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler NodesCopying {
            add {
                this.ks = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.ks, value)));
            }
            remove {
                this.ks = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.ks, value)));
            }
        }
        
        protected void raise_NodesCopying(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.ks;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler NodesCopied {
            add {
                this.kt = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.kt, value)));
            }
            remove {
                this.kt = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.kt, value)));
            }
        }
        
        protected void raise_NodesCopied(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.kt;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler NodeCollapsing {
            add {
                this.ku = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.ku, value)));
            }
            remove {
                this.ku = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.ku, value)));
            }
        }
        
        protected void raise_NodeCollapsing(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.ku;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler NodeCollapsed {
            add {
                this.kv = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.kv, value)));
            }
            remove {
                this.kv = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.kv, value)));
            }
        }
        
        protected void raise_NodeCollapsed(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.kv;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler NodeExpanding {
            add {
                this.kw = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.kw, value)));
            }
            remove {
                this.kw = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.kw, value)));
            }
        }
        
        protected void raise_NodeExpanding(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.kw;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler NodeExpanded {
            add {
                this.kx = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.kx, value)));
            }
            remove {
                this.kx = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.kx, value)));
            }
        }
        
        protected void raise_NodeExpanded(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.kx;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler NodeDoubleClick {
            add {
                this.ky = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.ky, value)));
            }
            remove {
                this.ky = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.ky, value)));
            }
        }
        
        protected void raise_NodeDoubleClick(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.ky;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event EventHandler SelectionChanged {
            add {
                this.kz = ((System.EventHandler)(System.Delegate.Combine(this.kz, value)));
            }
            remove {
                this.kz = ((System.EventHandler)(System.Delegate.Remove(this.kz, value)));
            }
        }
        
        protected void raise_SelectionChanged(object value0, EventArgs value1) {
            EventHandler handler = this.kz;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event EventHandler ContextMenuPopup {
            add {
                this.la = ((System.EventHandler)(System.Delegate.Combine(this.la, value)));
            }
            remove {
                this.la = ((System.EventHandler)(System.Delegate.Remove(this.la, value)));
            }
        }
        
        protected void raise_ContextMenuPopup(object value0, EventArgs value1) {
            EventHandler handler = this.la;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event MenuClickEventHandler ContextMenuClick {
            add {
                this.lb = ((MIVEZA.TreeView.MenuClickEventHandler)(System.Delegate.Combine(this.lb, value)));
            }
            remove {
                this.lb = ((MIVEZA.TreeView.MenuClickEventHandler)(System.Delegate.Remove(this.lb, value)));
            }
        }
        
        protected void raise_ContextMenuClick(object value0, MenuClickEventArgs value1) {
            MenuClickEventHandler handler = this.lb;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event SortEventHandler NodesSorting {
            add {
                this.lc = ((MIVEZA.TreeView.SortEventHandler)(System.Delegate.Combine(this.lc, value)));
            }
            remove {
                this.lc = ((MIVEZA.TreeView.SortEventHandler)(System.Delegate.Remove(this.lc, value)));
            }
        }
        
        protected void raise_NodesSorting(object value0, SortEventArgs value1) {
            SortEventHandler handler = this.lc;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event SortEventHandler NodesSorted {
            add {
                this.ld = ((MIVEZA.TreeView.SortEventHandler)(System.Delegate.Combine(this.ld, value)));
            }
            remove {
                this.ld = ((MIVEZA.TreeView.SortEventHandler)(System.Delegate.Remove(this.ld, value)));
            }
        }
        
        protected void raise_NodesSorted(object value0, SortEventArgs value1) {
            SortEventHandler handler = this.ld;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// This event is hidden from the designer's property grid, along with TreeLostFocus,
        /// TreeKeyDown and QueryToolTip. Handlers for them must be attached in code.
        /// </summary>
        [Browsable(false)]
        public event EventHandler TreeGotFocus {
            add {
                this.le = ((System.EventHandler)(System.Delegate.Combine(this.le, value)));
            }
            remove {
                this.le = ((System.EventHandler)(System.Delegate.Remove(this.le, value)));
            }
        }
        
        protected void raise_TreeGotFocus(object value0, EventArgs value1) {
            EventHandler handler = this.le;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        [Browsable(false)]
        public event EventHandler TreeLostFocus {
            add {
                this.lf = ((System.EventHandler)(System.Delegate.Combine(this.lf, value)));
            }
            remove {
                this.lf = ((System.EventHandler)(System.Delegate.Remove(this.lf, value)));
            }
        }
        
        protected void raise_TreeLostFocus(object value0, EventArgs value1) {
            EventHandler handler = this.lf;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        [Browsable(false)]
        public event KeyEventHandler TreeKeyDown {
            add {
                this.lg = ((MIVEZA.TreeView.KeyEventHandler)(System.Delegate.Combine(this.lg, value)));
            }
            remove {
                this.lg = ((MIVEZA.TreeView.KeyEventHandler)(System.Delegate.Remove(this.lg, value)));
            }
        }
        
        protected void raise_TreeKeyDown(object value0, KeyEventArgs value1) {
            KeyEventHandler handler = this.lg;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler LabelClick {
            add {
                this.lh = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.lh, value)));
            }
            remove {
                this.lh = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.lh, value)));
            }
        }
        
        protected void raise_LabelClick(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.lh;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event EventHandler ScrolledHorizontally {
            add {
                this.li = ((System.EventHandler)(System.Delegate.Combine(this.li, value)));
            }
            remove {
                this.li = ((System.EventHandler)(System.Delegate.Remove(this.li, value)));
            }
        }
        
        protected void raise_ScrolledHorizontally(object value0, EventArgs value1) {
            EventHandler handler = this.li;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event EventHandler ScrolledVertically {
            add {
                this.lj = ((System.EventHandler)(System.Delegate.Combine(this.lj, value)));
            }
            remove {
                this.lj = ((System.EventHandler)(System.Delegate.Remove(this.lj, value)));
            }
        }
        
        protected void raise_ScrolledVertically(object value0, EventArgs value1) {
            EventHandler handler = this.lj;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event EventHandler CaretChanged {
            add {
                this.lk = ((System.EventHandler)(System.Delegate.Combine(this.lk, value)));
            }
            remove {
                this.lk = ((System.EventHandler)(System.Delegate.Remove(this.lk, value)));
            }
        }
        
        protected void raise_CaretChanged(object value0, EventArgs value1) {
            EventHandler handler = this.lk;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler Zoomed {
            add {
                this.ll = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.ll, value)));
            }
            remove {
                this.ll = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.ll, value)));
            }
        }
        
        protected void raise_Zoomed(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.ll;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event CompareNodesEventHandler QueryCompareNodes {
            add {
                this.lm = ((MIVEZA.TreeView.CompareNodesEventHandler)(System.Delegate.Combine(this.lm, value)));
            }
            remove {
                this.lm = ((MIVEZA.TreeView.CompareNodesEventHandler)(System.Delegate.Remove(this.lm, value)));
            }
        }
        
        protected void raise_QueryCompareNodes(object value0, CompareNodesEventArgs value1) {
            CompareNodesEventHandler handler = this.lm;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        [Browsable(false)]
        public event ToolTipEventHandler QueryToolTip {
            add {
                this.ln = ((MIVEZA.TreeView.ToolTipEventHandler)(System.Delegate.Combine(this.ln, value)));
            }
            remove {
                this.ln = ((MIVEZA.TreeView.ToolTipEventHandler)(System.Delegate.Remove(this.ln, value)));
            }
        }
        
        protected void raise_QueryToolTip(object value0, ToolTipEventArgs value1) {
            ToolTipEventHandler handler = this.ln;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// This event has add and remove accessors, but no raise_ method is shown for it next to
        /// the others.
        /// </summary>
        public event ColumnEventHandler ColumnSizeChanged {
            add {
                this.lo = ((MIVEZA.TreeView.ColumnEventHandler)(System.Delegate.Combine(this.lo, value)));
            }
            remove {
                this.lo = ((MIVEZA.TreeView.ColumnEventHandler)(System.Delegate.Remove(this.lo, value)));
            }
        }
        
        /// <summary>
        /// The DefaultValue attribute says true, but it only affects the designer and
        /// serialization. The real start value is whatever autoCreate holds when the control is
        /// built.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(typeof(bool), "true")]
        [Description("Control handle is created automatically when needed.")]
        public virtual bool AutoCreate {
            // The U1 marshalling makes the bool cross the native boundary as a single byte, not
            // the default four-byte BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return this.autoCreate;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                this.autoCreate = value;
            }
        }
        
        /// <summary>
        /// This flag is only stored here. Setting it does not touch the native tree, unlike
        /// VirtualNodeCount.
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(bool), "false")]
        [Description("Nodes have to be provided on demand.")]
        public virtual bool VirtualDataSource {
            // As with AutoCreate, the bool is marshalled as one byte in both directions.
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return this.virtualDataSource;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                this.virtualDataSource = value;
            }
        }
        
        [Category("Data")]
        [DefaultValue(typeof(int), "0")]
        [Description("Current number of virtual nodes.")]
        public virtual int VirtualNodeCount {
            get {
                return this.virtualNodeCount;
            }
            set {
                // The field is written before the handle check, so the getter always returns the
                // last value set, whether or not a native tree exists yet. The value is not
                // range-checked here, and a negative count is stored as given.
                this.virtualNodeCount = value;
                // The native call runs only once a tree handle exists. Before that, only the field
                // is stored, so a count set early does not reach the native tree through this
                // setter.
                if ((this.hwndTree != IntPtr.Zero)) {
                    int value0 = this.virtualNodeCount;
                    // Both count arguments get the same value, so the native tree is told the new
                    // total and the current count as one number. The trailing 0 is passed
                    // unchanged on every call.
                    Module1.SftTree_VirtualCount(hwndTree.ToInt32(), value0, value0, 0);
                }
            }
        }
        
        /// <summary>
        /// This property is hidden from the designer because its value depends on the selection at
        /// run time.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanExpand {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // A table has no hierarchy, so this returns false for every selection without
                // reading SelectedNodes.
                if (this.isTable) {
                    return false;
                }
                // This returns true as soon as one selected node can be expanded. An empty
                // selection, or one holding only null entries, gives false. Null slots in the
                // array are skipped, not treated as errors.
                Node[] selected = this.SelectedNodes;
                for (int i = 0; (i < selected.Length); i = (i + 1)) {
                    Node node = selected[i];
                    if (((node != null) 
                                && node.IsExpandable)) {
                        return true;
                    }
                }
                return false;
            }
        }
        
        [Browsable(false)]
        public virtual bool CanCollapse {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // A table never reports anything collapsible, whatever nodes are selected.
                if (this.isTable) {
                    return false;
                }
                // This returns true as soon as one selected node is expanded. It checks
                // IsExpanded, not IsExpandable, so a node that could expand but is closed does not
                // count. An empty or all-null selection gives false.
                Node[] selected = this.SelectedNodes;
                for (int i = 0; (i < selected.Length); i = (i + 1)) {
                    Node node = selected[i];
                    if (((node != null) 
                                && node.IsExpanded)) {
                        return true;
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// The index is stored without checking it against the current column count.
        /// </summary>
        public int RowIdentifyingColumnIndex {
            get {
                return this.rowIdentifyingColumnIndex;
            }
            set {
                this.rowIdentifyingColumnIndex = value;
            }
        }
    }
}
