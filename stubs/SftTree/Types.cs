// Stand-in for the native tree-grid library that MIVEZA.TreeView drives (the decompiled C++/CLI code calls
// its functions through Module1, NativeMethods, Functions, Request and bare names). Not the vendor's
// library: a small in-memory replacement, built into MIVEZA.TreeView, shown through a WinForms ListView.
global using Module1 = SftTree.Native;
global using NativeMethods = SftTree.Native;
global using Functions = SftTree.Native;
global using Request = SftTree.Native;
global using static SftTree.Native;
global using tagSftTreeITEM = SftTree.tagSftTreeITEM;

namespace SftTree
{
    /// <summary>A virtual item that the tree asks its owner to fill.</summary>
    public struct tagSftTreeITEM { }
}
