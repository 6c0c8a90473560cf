/*
 * Interface for an ordered node collection, read and written through the explicit get_ItemIf and
 * set_ItemIf methods instead of an indexer. The two Init overloads bind the collection to a
 * control or to a node as its parent.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
    [Guid("C6078CCA-538B-4f58-96EB-099F945AF40A")]
    public interface INodeCollection
    {
        INode get_ItemIf(int index);
        void set_ItemIf(int index, INode node);
        void Init(IControl parent);
        void Init(INode parent);
        void Clear();
        void RemoveAt(int index);
        void Add(INode node);
        void Insert(int index, INode node);

        void AddRange(INodeCollection nodes);

        void InsertRange(int index, INodeCollection nodes);     
    }
}
