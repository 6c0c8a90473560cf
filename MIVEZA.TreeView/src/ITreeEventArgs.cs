/*
 * Two COM-facing event-data interfaces: ITreeEventArgs has a read-only node.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
    [Guid("9577C445-74E2-4f7d-B140-65C1050FE485")]
    public interface ITreeEventArgs
    {
        INode NodeIf
        {
            get;
        }
    }

    [Guid("AF2DD479-466B-477c-B790-086151E109A9")]
    public interface IVirtualNodeEventArgs
    {
        INode NodeIf
        {
            get;
            // Unlike ITreeEventArgs, this node can be assigned, so a handler can return a node
            // through the argument.
            set;
        }
    }
}
