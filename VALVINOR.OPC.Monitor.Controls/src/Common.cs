/*
 * Static helpers for the monitor's tree views: they build tree nodes and column styles, attach
 * default view properties to browse items, read those properties back from a node's user data,
 * copy node arrays into collections, test whether any node has children, and look up localized
 * property captions. The helpers keep no shared state, so each call stands on its own.
 * GetNodeProperties only returns a filled collection once CreateDefaultProperties, or other code,
 * has set the browse item's Properties.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using MIVEZA.TreeView;

using VALVINOR.OPC.Monitor.Auxiliaries;
using VALVINOR.OPC.Monitor.Auxiliaries.Properties;

namespace VALVINOR.OPC.Monitor.Controls
{    
    internal static class Common
    {
        /// <summary>
        /// When Cells is given, it is used as the node's cells and NodeName is ignored. Otherwise
        /// the node gets a single cell holding NodeName. The Node constructor receives the inverse
        /// of CanHaveChildren as its first argument.
        /// </summary>
        public static Node CreateNode(bool CanHaveChildren, bool IsExpandable, int BitmapIndex, int CollapsedBitmapIndex, int ExpandedBitmapIndex, string NodeName, ArrayList Cells)
        {
            ArrayList cells;
            if (Cells != null)
            {//cells
                cells = Cells;
            }
            else
            {
                cells = new ArrayList();
                cells.Add(NodeName);
            }//cells

            Node node = new Node(!CanHaveChildren, BitmapIndex, cells);
            node.CollapsedBitmapIndex = CollapsedBitmapIndex;
            node.ExpandedBitmapIndex = ExpandedBitmapIndex;
            node.IsExpandable = IsExpandable;

            return node;
        }

        /// <summary>
        /// A null item is ignored. Name and Path are added if missing, and are otherwise
        /// overwritten with the item's current values on every call. Folder-only properties are
        /// added once, so later calls leave their existing values alone. For items that are not
        /// folders, only Name and Path are created.
        /// </summary>
        public static void CreateDefaultProperties(BrowseItem browseItem)
        {
            if (browseItem == null)
                return;

            #region create Properties

            if (browseItem.Properties == null)
                browseItem.Properties = new ViewPropertyCollection();
            
            // Captions here come from the Auxiliaries resources, not from this assembly's
            // resources that GetPropertyLanguageText reads.
            System.ComponentModel.ComponentResourceManager resources 
                = new System.ComponentModel.ComponentResourceManager(
                    typeof(VALVINOR.OPC.Monitor.Auxiliaries.Properties.Resources));

            #region core properties

            ViewProperty property = null;

            if (!browseItem.Properties.Contains("Name"))
            {
                property = new ViewProperty(false, false, "Name", browseItem.Name,
                    resources.GetString("PropertyName"), false, false);
                browseItem.Properties.Add(property);
            }
            else
            {
                property = browseItem.Properties["Name"];
                property.Value = browseItem.Name;
            }

            if (!browseItem.Properties.Contains("Path"))
            {
                property = new ViewProperty(false, false, "Path", browseItem.Path, 
                    resources.GetString("PropertyPath"), false, false);
                browseItem.Properties.Add(property);
            }
            else
            {
                property = browseItem.Properties["Path"];
                property.Value = browseItem.Path;
            }

            // Folder properties take their starting values from Settings and are never reset here.
            // This keeps any value already stored on the item.
            if (browseItem.IsFolder)
            {
                if (!browseItem.Properties.Contains("FolderRefreshMode"))
                {
                    property = new ViewProperty(true, false, "FolderRefreshMode",
                        Settings.DefaultFolderRefreshMode, resources.GetString("PropertyFolderRefreshMode"), true,
                        true);
                    browseItem.Properties.Add(property);
                }

                if (!browseItem.Properties.Contains("UpdateRate"))
                {
                    property = new ViewProperty(true, false, "UpdateRate", Settings.DefaultFolderUpdateRate, 
                        resources.GetString("PropertyUpdateRate"), false, true);
                    browseItem.Properties.Add(property);
                }

                if (!browseItem.Properties.Contains("AmountRecursiveErrors"))
                {
                    int amountRecursiveErrors = 0;
                    // The error count starts at zero. It passes the literal name where the other
                    // properties pass a resource string.
                    property = new ViewProperty(false, true, "AmountRecursiveErrors", amountRecursiveErrors,
                        "AmountRecursiveErrors", false, false);
                    browseItem.Properties.Add(property);
                }
            }
            else if (browseItem.IsItem)
            {
            }

            #endregion core properties
            #endregion create Properties
        }

        public static MIVEZA.TreeView.ColumnStyle CreateTreeViewColumn(string HeaderText, int Width, Color ForeColor, HorizontalAlignment Alignment)
        {
            MIVEZA.TreeView.ColumnStyle column = new MIVEZA.TreeView.ColumnStyle();
            column.HeaderText = HeaderText;
            column.Width = Width;
            column.ForeColor = ForeColor;
            column.Alignment = Alignment;
            return column;
        }

        /// <summary>
        /// Returns null when the node is null, when it has no user data, or when its user data is
        /// not a BrowseItem. It can also return null if the item's Properties were never created.
        /// </summary>
        public static ViewPropertyCollection GetNodeProperties(Node node)
        {
            if (node == null)
                return null;
            if (node.UserData == null)
                return null;

            BrowseItem browseItem = node.UserData as BrowseItem;
            if (browseItem == null)
                return null;

            return browseItem.Properties;
        }

        public static NodeCollection ConvertNodeArrayToCollection(Node[] Nodes)
        {
            NodeCollection nodeCollection = new NodeCollection();
            // Walking from the lower bound to the upper bound also handles arrays whose lower
            // bound is not zero. An empty array (bounds 0 and -1) yields an empty collection.
            for (int i = Nodes.GetLowerBound(0); i <= Nodes.GetUpperBound(0); i++)
            {
                nodeCollection.Add(Nodes[i]);
            }
            return nodeCollection;
        }

        /// <summary>
        /// Stops at the first node that has at least one child. A null child collection counts as
        /// having no children, and an empty input returns false.
        /// </summary>
        public static bool ChkCollForChildren(NodeCollection Nodes)
        {
            foreach (Node node in Nodes)
            {
                if (node.Nodes != null)
                {
                    if (node.Nodes.Count > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static string GetPropertyLanguageText(string PropertyName)
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(VALVINOR.OPC.Monitor.Controls.Properties.Resources));

            // For example, "UpdateRate" is looked up as "Property_UpdateRate". If that text is
            // missing, empty or only whitespace, the raw property name is returned, so a caption
            // is always shown.
            string LanguageText = resources.GetString("Property_" + PropertyName);
            if (LanguageText == null || LanguageText.Trim() == "")
                return PropertyName;
            return LanguageText;
        }


    }
}
