/*
 * Dispatch event interface for delete, cut, copy, insert, drop and sort notifications, bound by
 * the DispId numbers 201 to 212, so those numbers must not change. Most operations come as a pair,
 * an -ing event and then an -ed event, with the same argument type.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
    [Guid("333ACB0A-5DFD-4c21-A56D-A740E1662070")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IStructureEditEvents
    {
        [DispId(201)]
        void NodesDeleting(
            object sender,
            StructureEditEventArgs e);

        [DispId(202)]
        void NodesDeleted(
            object sender,
            StructureEditEventArgs e);

        [DispId(203)]
        void NodesCutting(
            object sender,
            StructureEditEventArgs e);

        [DispId(204)]
        void NodesCut(
            object sender,
            StructureEditEventArgs e);

        [DispId(205)]
        void NodesCopying(
            object sender,
            StructureEditEventArgs e);

        [DispId(206)]
        void NodesCopied(
            object sender,
            StructureEditEventArgs e);

        /// <summary>
        /// The insert pair takes InsertEventArgs, while the delete, cut and copy pairs take
        /// StructureEditEventArgs.
        /// </summary>
        [DispId(207)]
        void NodesInserting(
            object sender,
            InsertEventArgs e);

        [DispId(208)]
        void NodesInserted(
            object sender,
            InsertEventArgs e);

        /// <summary>
        /// QueryDropNodes stands alone; it has no paired -ing or -ed event.
        /// </summary>
        [DispId(209)]
        void QueryDropNodes(
            object sender,
            StructureEditEventArgs e);

        [DispId(210)]
        void NodesSorting(
            object sender,
            SortEventArgs e);

        [DispId(211)]
        void NodesSorted(
            object sender,
            SortEventArgs e);
        
        /// <summary>
        /// QueryCompareNodes is the only member that takes CompareNodesEventArgs.
        /// </summary>
        [DispId(212)]
        void QueryCompareNodes(
            object sender,
            CompareNodesEventArgs e);
    }
}
