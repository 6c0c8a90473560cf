/*
 * List of overlay icon indices for one node. Remove takes a bitmap index value, while RemoveAt
 * takes a position in the list.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
    [Guid("A95B2275-DFE0-438c-A951-9D31063D19F6")]
    public interface IOverlayIndexList 
    {
        void Init(INode node);
        void Clear();
        void Remove(int bitmapIndex);
        void RemoveAt(int index);
        void Add(int bitmapIndex);
    }
}
