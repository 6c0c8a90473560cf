/*
 * Gives the tree control its public events and a few designer-visible properties. Every event
 * keeps its subscribers in a private multicast delegate field, and its add and remove accessors
 * combine handlers into that field or strip them out. Most events also have a protected raise_
 * method that other code in the class calls to fire the event with a sender and an argument
 * object. Firing is synchronous: the raise_ method takes a snapshot of the field and runs the
 * whole invocation list on the calling thread, or does nothing when no one has subscribed. The
 * remaining properties keep plain fields, push the virtual node count to the native tree once its
 * window handle exists, or scan the current selection to report whether expand or collapse
 * applies.
 */
namespace MIVEZA.TreeView {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    
    
    public partial class Control : UserControl, IControl {
        
        // Backing delegates of the events below and of those in Control.Events.cs.
        private CellEditEventHandler cellEditingHandler, cellEditedHandler, cellEditCancelledHandler;
        /// <summary>
        /// Each of these fields is null until the first handler is added and goes back to null when
        /// the last one is removed, which is why every raise_ method checks for null before
        /// invoking.
        /// </summary>
        private CellValidatingEventHandler cellValidatingHandler;
        /// <summary>
        /// Seven events share StructureEditEventHandler, so one handler method with that signature
        /// can be attached to the delete, cut, copy and drop-query events alike and receive the
        /// same argument type from each.
        /// </summary>
        private StructureEditEventHandler nodesDeletingHandler, nodesDeletedHandler, nodesCuttingHandler, nodesCutHandler, queryDropNodesHandler, nodesCopyingHandler, nodesCopiedHandler;
        private InsertEventHandler nodesInsertedHandler, nodesInsertingHandler;
        /// <summary>
        /// The node events, the label click and Zoomed all share TreeEventHandler, so a single
        /// handler can be attached to any mix of them.
        /// </summary>
        private TreeEventHandler nodeCollapsingHandler, nodeCollapsedHandler, nodeExpandingHandler, nodeExpandedHandler, nodeDoubleClickHandler, labelClickHandler, zoomedHandler;
        /// <summary>
        /// These use the standard System.EventHandler, so their raise_ methods hand subscribers
        /// only a plain EventArgs with no event-specific data.
        /// </summary>
        private EventHandler selectionChangedHandler, contextMenuPopupHandler, treeGotFocusHandler, treeLostFocusHandler, scrolledHorizontallyHandler, scrolledVerticallyHandler, caretChangedHandler;
        private MenuClickEventHandler contextMenuClickHandler;
        private SortEventHandler nodesSortingHandler, nodesSortedHandler;
        /// <summary>
        /// The type here resolves to MIVEZA.TreeView.KeyEventHandler, the same type the accessors
        /// cast to. Types declared in the enclosing namespace take precedence over the
        /// System.Windows.Forms import, so handlers must match the library's own key delegate
        /// rather than the Windows Forms one.
        /// </summary>
        private KeyEventHandler treeKeyDownHandler;
        private CompareNodesEventHandler queryCompareNodesHandler;
        private ToolTipEventHandler queryToolTipHandler;
        private ColumnEventHandler columnSizeChangedHandler;
        private VirtualNodeEventHandler queryVirtualNodeHandler;
        private ClipboardEventHandler queryClipboardDataHandler;
        
        /// <summary>
        /// Delegate.Combine appends value to the end of the invocation list, so handlers run in the
        /// order they were added. Adding the same handler twice makes it run twice per raise, and
        /// combining a null value leaves the list as it was.
        /// </summary>
        public event CellEditEventHandler CellEditing {
            add {
                this.cellEditingHandler = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Combine(this.cellEditingHandler, value)));
            }
            remove {
                // Delegate.Remove takes out the last occurrence of value. Removing a handler that
                // was never added leaves the field unchanged, and removing the only one sets the
                // field back to null.
                this.cellEditingHandler = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Remove(this.cellEditingHandler, value)));
            }
        }
        
        /// <summary>
        /// The field is copied into a local first, so the null check and the call use the same
        /// delegate instance. A remove on the field between the two cannot turn the call into a
        /// null dereference. With three subscribers all three run in order; if the second throws,
        /// the third is skipped and the exception reaches whoever called raise_.
        /// </summary>
        protected void raise_CellEditing(object value0, CellEditEventArgs value1) {
            CellEditEventHandler handler = this.cellEditingHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Has its own delegate and argument types, separate from the three cell edit events, so a
        /// method written for CellEditEventHandler cannot be attached here.
        /// </summary>
        public event CellValidatingEventHandler CellValidating {
            add {
                this.cellValidatingHandler = ((MIVEZA.TreeView.CellValidatingEventHandler)(System.Delegate.Combine(this.cellValidatingHandler, value)));
            }
            remove {
                this.cellValidatingHandler = ((MIVEZA.TreeView.CellValidatingEventHandler)(System.Delegate.Remove(this.cellValidatingHandler, value)));
            }
        }
        
        /// <summary>
        /// Every subscriber receives the same value1 in turn. If the argument type is a class, a
        /// later handler sees changes an earlier one made, and the caller reads back whatever the
        /// last handler left.
        /// </summary>
        protected void raise_CellValidating(object value0, CellValidatingEventArgs value1) {
            CellValidatingEventHandler handler = this.cellValidatingHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Shares CellEditEventHandler with CellEditing and CellEditCancelled, but keeps its own
        /// list, so subscribing to one of them does not subscribe to the others.
        /// </summary>
        public event CellEditEventHandler CellEdited {
            add {
                this.cellEditedHandler = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Combine(this.cellEditedHandler, value)));
            }
            remove {
                this.cellEditedHandler = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Remove(this.cellEditedHandler, value)));
            }
        }
        
        /// <summary>
        /// value0 is passed through unchanged as the sender rather than replaced with this, so the
        /// caller decides what subscribers see as the source.
        /// </summary>
        protected void raise_CellEdited(object value0, CellEditEventArgs value1) {
            CellEditEventHandler handler = this.cellEditedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Third user of CellEditEventHandler; its field is separate from cellEditedHandler, so a
        /// handler has to be attached to both to hear about either outcome.
        /// </summary>
        public event CellEditEventHandler CellEditCancelled {
            add {
                this.cellEditCancelledHandler = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Combine(this.cellEditCancelledHandler, value)));
            }
            remove {
                this.cellEditCancelledHandler = ((MIVEZA.TreeView.CellEditEventHandler)(System.Delegate.Remove(this.cellEditCancelledHandler, value)));
            }
        }
        
        protected void raise_CellEditCancelled(object value0, CellEditEventArgs value1) {
            CellEditEventHandler handler = this.cellEditCancelledHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Deleting and Deleted keep separate delegate fields. Detaching from NodesDeleting leaves
        /// any NodesDeleted subscription in place.
        /// </summary>
        public event StructureEditEventHandler NodesDeleting {
            add {
                this.nodesDeletingHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.nodesDeletingHandler, value)));
            }
            remove {
                this.nodesDeletingHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.nodesDeletingHandler, value)));
            }
        }
        
        /// <summary>
        /// All handler work finishes before this returns, so the calling code resumes only after
        /// every subscriber has run.
        /// </summary>
        protected void raise_NodesDeleting(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.nodesDeletingHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler NodesDeleted {
            add {
                this.nodesDeletedHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.nodesDeletedHandler, value)));
            }
            remove {
                this.nodesDeletedHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.nodesDeletedHandler, value)));
            }
        }
        
        protected void raise_NodesDeleted(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.nodesDeletedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Cutting and Cut follow the same two-field pattern as deleting and copying, each with its
        /// own invocation list.
        /// </summary>
        public event StructureEditEventHandler NodesCutting {
            add {
                this.nodesCuttingHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.nodesCuttingHandler, value)));
            }
            remove {
                this.nodesCuttingHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.nodesCuttingHandler, value)));
            }
        }
        
        protected void raise_NodesCutting(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.nodesCuttingHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler NodesCut {
            add {
                this.nodesCutHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.nodesCutHandler, value)));
            }
            remove {
                this.nodesCutHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.nodesCutHandler, value)));
            }
        }
        
        /// <summary>
        /// With no subscribers the call does nothing, and the caller continues without any signal
        /// that the event went unheard.
        /// </summary>
        protected void raise_NodesCut(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.nodesCutHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Inserted is declared before Inserting. The order of declaration has no effect on when
        /// each fires; that depends only on when the class calls the raise_ methods.
        /// </summary>
        public event InsertEventHandler NodesInserted {
            add {
                this.nodesInsertedHandler = ((MIVEZA.TreeView.InsertEventHandler)(System.Delegate.Combine(this.nodesInsertedHandler, value)));
            }
            remove {
                this.nodesInsertedHandler = ((MIVEZA.TreeView.InsertEventHandler)(System.Delegate.Remove(this.nodesInsertedHandler, value)));
            }
        }
        
        protected void raise_NodesInserted(object value0, InsertEventArgs value1) {
            InsertEventHandler handler = this.nodesInsertedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Uses InsertEventHandler with InsertEventArgs rather than the structure edit types shared
        /// by delete, cut and copy.
        /// </summary>
        public event InsertEventHandler NodesInserting {
            add {
                this.nodesInsertingHandler = ((MIVEZA.TreeView.InsertEventHandler)(System.Delegate.Combine(this.nodesInsertingHandler, value)));
            }
            remove {
                this.nodesInsertingHandler = ((MIVEZA.TreeView.InsertEventHandler)(System.Delegate.Remove(this.nodesInsertingHandler, value)));
            }
        }
        
        protected void raise_NodesInserting(object value0, InsertEventArgs value1) {
            InsertEventHandler handler = this.nodesInsertingHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Uses the same StructureEditEventHandler as the delete, cut and copy events, so its data
        /// arrives in a StructureEditEventArgs.
        /// </summary>
        public event StructureEditEventHandler QueryDropNodes {
            add {
                this.queryDropNodesHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.queryDropNodesHandler, value)));
            }
            remove {
                this.queryDropNodesHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.queryDropNodesHandler, value)));
            }
        }
        
        /// <summary>
        /// With no subscriber nothing is called and value1 comes back exactly as the caller built
        /// it, so the caller sees the argument object's initial state.
        /// </summary>
        protected void raise_QueryDropNodes(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.queryDropNodesHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Copying and Copied round out the seven structure edit events sharing one delegate type.
        /// </summary>
        public event StructureEditEventHandler NodesCopying {
            add {
                this.nodesCopyingHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.nodesCopyingHandler, value)));
            }
            remove {
                this.nodesCopyingHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.nodesCopyingHandler, value)));
            }
        }
        
        protected void raise_NodesCopying(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.nodesCopyingHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event StructureEditEventHandler NodesCopied {
            add {
                this.nodesCopiedHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Combine(this.nodesCopiedHandler, value)));
            }
            remove {
                this.nodesCopiedHandler = ((MIVEZA.TreeView.StructureEditEventHandler)(System.Delegate.Remove(this.nodesCopiedHandler, value)));
            }
        }
        
        protected void raise_NodesCopied(object value0, StructureEditEventArgs value1) {
            StructureEditEventHandler handler = this.nodesCopiedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Collapsing, Collapsed, Expanding and Expanded each keep their own list. A handler meant
        /// to follow a node through a full expand and collapse cycle has to be attached to all
        /// four.
        /// </summary>
        public event TreeEventHandler NodeCollapsing {
            add {
                this.nodeCollapsingHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.nodeCollapsingHandler, value)));
            }
            remove {
                this.nodeCollapsingHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.nodeCollapsingHandler, value)));
            }
        }
        
        protected void raise_NodeCollapsing(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.nodeCollapsingHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler NodeCollapsed {
            add {
                this.nodeCollapsedHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.nodeCollapsedHandler, value)));
            }
            remove {
                this.nodeCollapsedHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.nodeCollapsedHandler, value)));
            }
        }
        
        protected void raise_NodeCollapsed(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.nodeCollapsedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler NodeExpanding {
            add {
                this.nodeExpandingHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.nodeExpandingHandler, value)));
            }
            remove {
                this.nodeExpandingHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.nodeExpandingHandler, value)));
            }
        }
        
        protected void raise_NodeExpanding(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.nodeExpandingHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event TreeEventHandler NodeExpanded {
            add {
                this.nodeExpandedHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.nodeExpandedHandler, value)));
            }
            remove {
                this.nodeExpandedHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.nodeExpandedHandler, value)));
            }
        }
        
        protected void raise_NodeExpanded(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.nodeExpandedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Uses the same TreeEventHandler as the expand and collapse events, so one method can
        /// serve both.
        /// </summary>
        public event TreeEventHandler NodeDoubleClick {
            add {
                this.nodeDoubleClickHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.nodeDoubleClickHandler, value)));
            }
            remove {
                this.nodeDoubleClickHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.nodeDoubleClickHandler, value)));
            }
        }
        
        protected void raise_NodeDoubleClick(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.nodeDoubleClickHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Carries no selection data in its arguments; the raise_ method passes a plain EventArgs
        /// through.
        /// </summary>
        public event EventHandler SelectionChanged {
            add {
                this.selectionChangedHandler = ((System.EventHandler)(System.Delegate.Combine(this.selectionChangedHandler, value)));
            }
            remove {
                this.selectionChangedHandler = ((System.EventHandler)(System.Delegate.Remove(this.selectionChangedHandler, value)));
            }
        }
        
        protected void raise_SelectionChanged(object value0, EventArgs value1) {
            EventHandler handler = this.selectionChangedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Like SelectionChanged, it passes only a plain EventArgs to subscribers.
        /// </summary>
        public event EventHandler ContextMenuPopup {
            add {
                this.contextMenuPopupHandler = ((System.EventHandler)(System.Delegate.Combine(this.contextMenuPopupHandler, value)));
            }
            remove {
                this.contextMenuPopupHandler = ((System.EventHandler)(System.Delegate.Remove(this.contextMenuPopupHandler, value)));
            }
        }
        
        protected void raise_ContextMenuPopup(object value0, EventArgs value1) {
            EventHandler handler = this.contextMenuPopupHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Uses its own MenuClickEventHandler, so subscribers get a MenuClickEventArgs rather than
        /// plain EventArgs.
        /// </summary>
        public event MenuClickEventHandler ContextMenuClick {
            add {
                this.contextMenuClickHandler = ((MIVEZA.TreeView.MenuClickEventHandler)(System.Delegate.Combine(this.contextMenuClickHandler, value)));
            }
            remove {
                this.contextMenuClickHandler = ((MIVEZA.TreeView.MenuClickEventHandler)(System.Delegate.Remove(this.contextMenuClickHandler, value)));
            }
        }
        
        protected void raise_ContextMenuClick(object value0, MenuClickEventArgs value1) {
            MenuClickEventHandler handler = this.contextMenuClickHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Sorting and Sorted share SortEventHandler but keep separate fields, the same two-stage
        /// pattern as the structure edit events.
        /// </summary>
        public event SortEventHandler NodesSorting {
            add {
                this.nodesSortingHandler = ((MIVEZA.TreeView.SortEventHandler)(System.Delegate.Combine(this.nodesSortingHandler, value)));
            }
            remove {
                this.nodesSortingHandler = ((MIVEZA.TreeView.SortEventHandler)(System.Delegate.Remove(this.nodesSortingHandler, value)));
            }
        }
        
        protected void raise_NodesSorting(object value0, SortEventArgs value1) {
            SortEventHandler handler = this.nodesSortingHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event SortEventHandler NodesSorted {
            add {
                this.nodesSortedHandler = ((MIVEZA.TreeView.SortEventHandler)(System.Delegate.Combine(this.nodesSortedHandler, value)));
            }
            remove {
                this.nodesSortedHandler = ((MIVEZA.TreeView.SortEventHandler)(System.Delegate.Remove(this.nodesSortedHandler, value)));
            }
        }
        
        protected void raise_NodesSorted(object value0, SortEventArgs value1) {
            SortEventHandler handler = this.nodesSortedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Browsable(false) hides the event from the designer's event list, so it can only be
        /// attached in code.
        /// </summary>
        [Browsable(false)]
        public event EventHandler TreeGotFocus {
            add {
                this.treeGotFocusHandler = ((System.EventHandler)(System.Delegate.Combine(this.treeGotFocusHandler, value)));
            }
            remove {
                this.treeGotFocusHandler = ((System.EventHandler)(System.Delegate.Remove(this.treeGotFocusHandler, value)));
            }
        }
        
        /// <summary>
        /// Fires the library's own focus event, kept in treeGotFocusHandler, which is separate from
        /// the inherited GotFocus event of UserControl.
        /// </summary>
        protected void raise_TreeGotFocus(object value0, EventArgs value1) {
            EventHandler handler = this.treeGotFocusHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Also hidden from the designer, so it too must be attached in code.
        /// </summary>
        [Browsable(false)]
        public event EventHandler TreeLostFocus {
            add {
                this.treeLostFocusHandler = ((System.EventHandler)(System.Delegate.Combine(this.treeLostFocusHandler, value)));
            }
            remove {
                this.treeLostFocusHandler = ((System.EventHandler)(System.Delegate.Remove(this.treeLostFocusHandler, value)));
            }
        }
        
        protected void raise_TreeLostFocus(object value0, EventArgs value1) {
            EventHandler handler = this.treeLostFocusHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Hidden from the designer, and typed with the namespace's KeyEventHandler, so a method
        /// with the Windows Forms key handler signature will not compile against it.
        /// </summary>
        [Browsable(false)]
        public event KeyEventHandler TreeKeyDown {
            add {
                this.treeKeyDownHandler = ((MIVEZA.TreeView.KeyEventHandler)(System.Delegate.Combine(this.treeKeyDownHandler, value)));
            }
            remove {
                this.treeKeyDownHandler = ((MIVEZA.TreeView.KeyEventHandler)(System.Delegate.Remove(this.treeKeyDownHandler, value)));
            }
        }
        
        protected void raise_TreeKeyDown(object value0, KeyEventArgs value1) {
            KeyEventHandler handler = this.treeKeyDownHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Another TreeEventHandler event, so a method written for NodeDoubleClick can also be
        /// attached here.
        /// </summary>
        public event TreeEventHandler LabelClick {
            add {
                this.labelClickHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.labelClickHandler, value)));
            }
            remove {
                this.labelClickHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.labelClickHandler, value)));
            }
        }
        
        protected void raise_LabelClick(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.labelClickHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Horizontal and vertical scrolling keep separate lists, and both pass only a plain
        /// EventArgs.
        /// </summary>
        public event EventHandler ScrolledHorizontally {
            add {
                this.scrolledHorizontallyHandler = ((System.EventHandler)(System.Delegate.Combine(this.scrolledHorizontallyHandler, value)));
            }
            remove {
                this.scrolledHorizontallyHandler = ((System.EventHandler)(System.Delegate.Remove(this.scrolledHorizontallyHandler, value)));
            }
        }
        
        protected void raise_ScrolledHorizontally(object value0, EventArgs value1) {
            EventHandler handler = this.scrolledHorizontallyHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        public event EventHandler ScrolledVertically {
            add {
                this.scrolledVerticallyHandler = ((System.EventHandler)(System.Delegate.Combine(this.scrolledVerticallyHandler, value)));
            }
            remove {
                this.scrolledVerticallyHandler = ((System.EventHandler)(System.Delegate.Remove(this.scrolledVerticallyHandler, value)));
            }
        }
        
        protected void raise_ScrolledVertically(object value0, EventArgs value1) {
            EventHandler handler = this.scrolledVerticallyHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Passes a plain EventArgs, so subscribers get no caret position from the arguments.
        /// </summary>
        public event EventHandler CaretChanged {
            add {
                this.caretChangedHandler = ((System.EventHandler)(System.Delegate.Combine(this.caretChangedHandler, value)));
            }
            remove {
                this.caretChangedHandler = ((System.EventHandler)(System.Delegate.Remove(this.caretChangedHandler, value)));
            }
        }
        
        protected void raise_CaretChanged(object value0, EventArgs value1) {
            EventHandler handler = this.caretChangedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Uses TreeEventHandler like the node events, rather than a plain EventHandler.
        /// </summary>
        public event TreeEventHandler Zoomed {
            add {
                this.zoomedHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Combine(this.zoomedHandler, value)));
            }
            remove {
                this.zoomedHandler = ((MIVEZA.TreeView.TreeEventHandler)(System.Delegate.Remove(this.zoomedHandler, value)));
            }
        }
        
        protected void raise_Zoomed(object value0, TreeEventArgs value1) {
            TreeEventHandler handler = this.zoomedHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Uses CompareNodesEventHandler with CompareNodesEventArgs, distinct from the sort events'
        /// types.
        /// </summary>
        public event CompareNodesEventHandler QueryCompareNodes {
            add {
                this.queryCompareNodesHandler = ((MIVEZA.TreeView.CompareNodesEventHandler)(System.Delegate.Combine(this.queryCompareNodesHandler, value)));
            }
            remove {
                this.queryCompareNodesHandler = ((MIVEZA.TreeView.CompareNodesEventHandler)(System.Delegate.Remove(this.queryCompareNodesHandler, value)));
            }
        }
        
        /// <summary>
        /// When several handlers are attached, each receives the same argument object in
        /// subscription order. With none attached the call is a no-op and the caller gets nothing
        /// back beyond what value1 already held.
        /// </summary>
        protected void raise_QueryCompareNodes(object value0, CompareNodesEventArgs value1) {
            CompareNodesEventHandler handler = this.queryCompareNodesHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Hidden from the designer like the focus and key events, so it is attached from code
        /// only.
        /// </summary>
        [Browsable(false)]
        public event ToolTipEventHandler QueryToolTip {
            add {
                this.queryToolTipHandler = ((MIVEZA.TreeView.ToolTipEventHandler)(System.Delegate.Combine(this.queryToolTipHandler, value)));
            }
            remove {
                this.queryToolTipHandler = ((MIVEZA.TreeView.ToolTipEventHandler)(System.Delegate.Remove(this.queryToolTipHandler, value)));
            }
        }
        
        protected void raise_QueryToolTip(object value0, ToolTipEventArgs value1) {
            ToolTipEventHandler handler = this.queryToolTipHandler;
            if ((handler != null)) {
                handler(value0, value1);
            }
        }
        
        /// <summary>
        /// Uses ColumnEventHandler and keeps its own field, following the same combine and remove
        /// pattern as the other events.
        /// </summary>
        public event ColumnEventHandler ColumnSizeChanged {
            add {
                this.columnSizeChangedHandler = ((MIVEZA.TreeView.ColumnEventHandler)(System.Delegate.Combine(this.columnSizeChangedHandler, value)));
            }
            remove {
                this.columnSizeChangedHandler = ((MIVEZA.TreeView.ColumnEventHandler)(System.Delegate.Remove(this.columnSizeChangedHandler, value)));
            }
        }
        
        /// <summary>
        /// Category, DefaultValue and Description are designer metadata only. DefaultValue tells
        /// the designer when the value need not be written out and what Reset restores, but it
        /// never assigns autoCreate.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(typeof(bool), "true")]
        [Description("Control handle is created automatically when needed.")]
        public virtual bool AutoCreate {
            // MarshalAs U1 makes the bool cross an interop boundary as a single byte, for the
            // getter's return and the setter's parameter, instead of the wider default boolean
            // form.
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return this.autoCreate;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                // Only stores the flag; nothing in this setter reacts to the change or touches the
                // native window.
                this.autoCreate = value;
            }
        }
        
        /// <summary>
        /// The designer default is false, but as with AutoCreate the attribute does not initialise
        /// virtualDataSource.
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(bool), "false")]
        [Description("Nodes have to be provided on demand.")]
        public virtual bool VirtualDataSource {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return this.virtualDataSource;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                // Stores the flag without notifying the native tree, unlike VirtualNodeCount,
                // which forwards its value.
                this.virtualDataSource = value;
            }
        }
        
        /// <summary>
        /// Here the designer default is 0, so a count of 0 is not serialized by the designer.
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(int), "0")]
        [Description("Current number of virtual nodes.")]
        public virtual int VirtualNodeCount {
            get {
                return this.virtualNodeCount;
            }
            set {
                // The field is updated first and unconditionally, so the getter reports the new
                // count even while no native window exists. For example, setting 500 before the
                // handle is created stores 500 and makes no native call.
                this.virtualNodeCount = value;
                // hwndTree is zero while no native tree window exists; this check keeps a zero
                // handle from being passed to the native function.
                if ((this.hwndTree != IntPtr.Zero)) {
                    // The same count goes into both middle arguments and 0 into the last. The
                    // value is not range-checked, so a negative count is forwarded as given.
                    int value0 = this.virtualNodeCount;
                    Module1.SftTree_VirtualCount(hwndTree.ToInt32(), value0, value0, 0);
                }
            }
        }
        
        [Browsable(false)]
        public virtual bool CanExpand {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // In table mode this always answers false, whatever the selection holds.
                if (this.isTable) {
                    return false;
                }
                // SelectedNodes is read once into a local, so the loop works on one snapshot. The
                // loop reads Length directly, so it relies on receiving an array, possibly empty,
                // rather than null.
                Node[] selected = this.SelectedNodes;
                for (int i = 0; (i < selected.Length); i = (i + 1)) {
                    Node node = selected[i];
                    // Null entries are skipped, and the first expandable node ends the scan. For a
                    // selection of [leaf, null, expandable], the loop returns true at index 2; an
                    // empty selection falls through to false.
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
            // Mirrors CanExpand but tests IsExpanded, so one open node among several closed ones
            // is enough to return true.
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // Table mode short-circuits to false here as well, before the selection is read.
                if (this.isTable) {
                    return false;
                }
                Node[] selected = this.SelectedNodes;
                for (int i = 0; (i < selected.Length); i = (i + 1)) {
                    Node node = selected[i];
                    // A node that is expandable but currently closed does not count here. For
                    // [closed, open] the result is true at index 1, and for [closed, closed] it is
                    // false.
                    if (((node != null) 
                                && node.IsExpanded)) {
                        return true;
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// A plain stored index with no range check, so any int, including a negative one, is kept
        /// as given. No native call is made when it changes, and with no designer attributes it
        /// appears in the property grid under the default category.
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
