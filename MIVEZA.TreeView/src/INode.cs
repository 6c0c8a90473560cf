/*
 * COM-visible interface for a tree node. It gives access to the owning control, the parent, first
 * and last children and neighbours, the child, cell-style and overlay-index collections, and
 * operations such as expand, collapse, select, zoom, edit and per-column text. Members ending in
 * If return interfaces, so callers can work without the concrete classes.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
    [Guid("5CFE2070-78E2-4bce-988B-AFB82436B3F2")]
    public interface INode
    {
        IControl ControlIf { get;}
        INode FirstNodeIf { get;}
        INode LastNodeIf { get;}
        INode NextNodeIf { get;}
        INode NextVisibleNodeIf { get;}
        INode PrevNodeIf { get;}
        INode PrevVisibleNodeIf { get;}
        INode ParentIf { get;}

        /// <summary>Collection of child nodes</summary>
        INodeCollection NodesIf { get;}
        /// <summary>Collection of cell styles</summary>
        ICellStyleCollection CellStylesIf { get; set;}

        /// <summary>List of indices to overlay icons</summary>
        IOverlayIndexList OverlayIndicesIf { get; set;}

        /// <summary>
        /// Each bool parameter in this interface is marshalled as a one-byte U1 value, not the
        /// default COM boolean, so native callers must pass a single byte.
        /// </summary>
        void Init(
            [MarshalAs(UnmanagedType.U1)] 
            bool leaf, 
            int bitmapIndex);

        void BeginEdit(int column);

        void Collapse();

        void Expand();

        void ExpandAll();

        void EnsureVisible();

        int GetNodeCount(
            [MarshalAs(UnmanagedType.U1)] 
            bool includeSubTrees);

        void Remove();

        void Toggle();

        void Select([MarshalAs(UnmanagedType.U1)]bool incremental);
                
        void Zoom();

        void SetText(
            int column,
            string text, 
            [MarshalAs(UnmanagedType.U1)] 
            bool updateView);

        string GetText(int column);

        void Deselect();

        void CollapseAll();
    }
}
