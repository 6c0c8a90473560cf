/*
 * COM-facing tooltip event data that exposes the node concerned as a read-only NodeIf.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
    [Guid("EE20D960-05A6-4f78-8B9C-8E5C6CBE5D3A")]
    public interface IToolTipEventArgs
    {
        INode NodeIf
        {
            get;
        }
    }
}
