/*
 * Dispatch event interface that notifies COM clients of collapse and expand, selection,
 * double-click, key, label-click, scrolling, caret, zoom, focus, tooltip, column-size and
 * virtual-node events. It is IDispatch-only, so calls are bound by the DispId numbers 301 to 317
 * and not by member order. Changing a number breaks existing clients.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("897A7857-4DB4-475e-B907-92F73F5A3823")]
    public interface INavigationEvents
    {
        [DispId(301)]
        void NodeCollapsing(
            object sender,
            TreeEventArgs e);

        [DispId(302)]
        void NodeCollapsed(
            object sender,
            TreeEventArgs e);

        [DispId(303)]
        void NodeExpanding(
            object sender,
            TreeEventArgs e);

        [DispId(304)]
        void NodeExpanded(
            object sender,
            TreeEventArgs e);

        [DispId(305)]
        void SelectionChanged(
            object sender,
            EventArgs e);

        [DispId(306)]
        void NodeDoubleClick(
            object sender,
            TreeEventArgs e);

        [DispId(307)]
        void TreeKeyDown(
            object sender,
            KeyEventArgs e);

        [DispId(308)]
        void LabelClick(
            object sender,
            TreeEventArgs e);

        [DispId(309)]
        void ScrolledHorizontally(
            object sender,
            EventArgs e);

        [DispId(310)]
        void ScrolledVertically(
            object sender,
            EventArgs e);

        /// <summary>
        /// CaretChanged, like the selection, scroll and focus events, carries only plain EventArgs.
        /// Handlers must get any details from the sender.
        /// </summary>
        [DispId(311)]
        void CaretChanged(object sender, EventArgs e);

        [DispId(312)]
        void Zoomed(
            object sender,
            TreeEventArgs e);

        [DispId(313)]
        void TreeGotFocus(
            object sender,
            EventArgs e);

        [DispId(314)]
        void TreeLostFocus(
            object sender,
            EventArgs e);

        [DispId(315)]
        void QueryToolTip(object sender, ToolTipEventArgs e);

        /// <summary>
        /// ColumnSizeChanged receives ColumnEventArgs, which holds the column index and the width.
        /// </summary>
        [DispId(316)]
        void ColumnSizeChanged(object sender, ColumnEventArgs e);

        /// <summary>
        /// The COM-facing IVirtualNodeEventArgs has a settable NodeIf, so a handler can pass a node
        /// back through the argument.
        /// </summary>
        [DispId(317)]
        void QueryVirtualNode(object sender, VirtualNodeEventArgs e);
    }
}
