/*
 * COM-facing view of structure-edit event data: a settable source control, plus the affected nodes
 * and the target node, which are both read-only.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView 
{
    [Guid("8B7D3FE5-E982-4390-9F89-B9F23A90F805")]
    public interface IStructureEditEventArgs
    {
        IControl SourceIf
        {
            get;
            set;
        }

        INodeCollection NodesIf
        {
            get;		
        }

        INode TargetIf
        {
            get;		
        }		
    }
}
