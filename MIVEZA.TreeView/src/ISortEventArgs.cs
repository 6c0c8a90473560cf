/*
 * COM-facing view of sort event data that exposes the affected nodes as a read-only collection.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView 
{
    [Guid("7CFA408A-13C5-4800-846F-8234FEDBB089")]
    public interface ISortEventArgs
    {
        INodeCollection NodesIf
        {
            get;		
        }		
    }
}
