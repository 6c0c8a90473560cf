/*
 * Delegate types for the tree's events; each takes the sender and an event-argument type of its
 * own. ComVisible(false) hides every one of these delegates from COM clients.
 */
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
    [ComVisible(false)]
    public delegate void TreeEventHandler(object sender, TreeEventArgs e);
    
    [ComVisible(false)]
    public delegate void MenuClickEventHandler(object sender, MenuClickEventArgs e);

    /// <summary>
    /// This delegate has the same name as System.Windows.Forms.KeyEventHandler. Code that imports
    /// both namespaces must qualify the name.
    /// </summary>
    [ComVisible(false)]
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    [ComVisible(false)]
    public delegate void InsertEventHandler(object sender, InsertEventArgs e);

    [ComVisible(false)]
    public delegate void StructureEditEventHandler(object sender, StructureEditEventArgs e);

    [ComVisible(false)]
    public delegate void SortEventHandler(object sender, SortEventArgs e);
    
    [ComVisible(false)]
    public delegate void ToolTipEventHandler(object sender, ToolTipEventArgs e);

    [ComVisible(false)]
    public delegate void VirtualNodeEventHandler(object sender, VirtualNodeEventArgs e); 
}
