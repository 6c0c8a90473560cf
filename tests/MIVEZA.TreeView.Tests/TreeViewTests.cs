using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MIVEZA.TreeView;
using TreeControl = MIVEZA.TreeView.Control;

namespace MIVEZA.TreeView.Tests
{
    [TestClass]
    public class TreeViewTests
    {
        private Form form;
        private TreeControl tree;

        /// <summary>A shown form with a two-column tree: Plant { Line1 { Motor, Valve }, Line2 }, Office.</summary>
        [TestInitialize]
        public void ShowTree()
        {
            form = new Form { Width = 400, Height = 300 };
            tree = new TreeControl { Dock = DockStyle.Fill };
            form.Controls.Add(tree);
            form.Show();
            tree.ColumnStyles.Add(new ColumnStyle { HeaderText = "Name", Width = 150 });
            tree.ColumnStyles.Add(new ColumnStyle { HeaderText = "Value", Width = 100 });
            var plant = Node("Plant", "1", true);
            tree.Nodes.Add(plant);
            var line1 = Node("Line1", "5", true);
            plant.Nodes.Add(line1);
            line1.Nodes.Add(Node("Motor", "30", false));
            line1.Nodes.Add(Node("Valve", "4", false));
            plant.Nodes.Add(Node("Line2", "12", false));
            tree.Nodes.Add(Node("Office", "2", false));
        }

        [TestCleanup]
        public void CloseTree()
        {
            form.Dispose();
        }

        private static Node Node(string name, string value, bool expandable)
        {
            return new Node(!expandable, new ArrayList { name, value });
        }

        private string[] Rows()
        {
            return Enumerable.Range(0, tree.GetNodeCount(true, false)).Select(i => tree.GetNodeByIndex(i))
                .Select(n => new string(' ', n.Level) + n.GetText(0) + "=" + n.GetText(1)).ToArray();
        }

        [TestMethod]
        public void NodesInsertedShowInRowsWithTheirLevels()
        {
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line1=5", "  Motor=30", "  Valve=4", " Line2=12", "Office=2" }, Rows());
            Node motor = tree.Nodes[0].Nodes[0].Nodes[0];
            Assert.AreEqual(2, motor.Row);
            Assert.AreEqual("Plant\\Line1\\Motor", motor.FullPath);
            Assert.IsFalse(motor.IsVisible, "children of a collapsed node are not shown");
            tree.Nodes[0].ExpandAll();
            Assert.IsTrue(motor.IsVisible);
            Assert.AreSame(motor, tree.FindNodeIf("Plant\\Line1\\Motor"));

            // A sub-tree built apart from the tree keeps its shape when it is added.
            var store = Node("Store", "3", true);
            store.Nodes.Add(Node("Shelf", "8", false));
            tree.Nodes.Add(store);
            Assert.AreEqual("Store\\Shelf", store.Nodes[0].FullPath);
            Assert.AreEqual(7, store.Nodes[0].Row);
        }

        [TestMethod]
        public void CellEditedThroughTheEditorIsUndoneAndRedone()
        {
            Node line2 = tree.Nodes[0].Nodes[1];
            string edited = null;
            tree.CellEdited += (s, e) => edited = e.Node.GetText(e.Column);
            line2.Select(false);
            line2.BeginEdit(1);
            Assert.IsNotNull(tree.EditControl, "the editor opens over the cell");
            tree.EditControl.Text = "15";
            tree.ValidateEdit();
            Assert.IsNull(tree.EditControl);
            Assert.AreEqual("15", line2.GetText(1));
            Assert.AreEqual("15", edited);
            Assert.IsTrue(tree.CommandStack.Undo());
            Assert.AreEqual("12", line2.GetText(1));
            Assert.IsTrue(tree.CommandStack.Redo());
            Assert.AreEqual("15", line2.GetText(1));
        }

        [TestMethod]
        public void CancelledCellEditLeavesTheCell()
        {
            Node office = tree.Nodes[1];
            tree.CellValidating += (s, e) => e.Cancel = e.Text == "bad";
            office.BeginEdit(1);
            tree.EditControl.Text = "bad";
            tree.ValidateEdit();
            Assert.AreEqual("2", office.GetText(1));
            Assert.IsFalse(tree.CommandStack.CanUndo, "a refused edit leaves no command");
        }

        [TestMethod]
        public void NodesInsertedByCommandAreUndoneAndRedone()
        {
            var newNodes = new NodeCollection();
            newNodes.Add(Node("Pump", "7", false));
            var command = new InsertNodesCommand(tree.Nodes[0].Nodes[0], tree, newNodes, 1, false);
            tree.CommandStack.Push(command);
            Assert.IsTrue(command.Redo());
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line1=5", "  Motor=30", "  Pump=7", "  Valve=4", " Line2=12", "Office=2" }, Rows());
            Assert.IsTrue(tree.CommandStack.Undo());
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line1=5", "  Motor=30", "  Valve=4", " Line2=12", "Office=2" }, Rows());
            Assert.IsTrue(tree.CommandStack.Redo());
            Assert.AreEqual("Pump", tree.GetNodeByIndex(3).GetText(0));
        }

        [TestMethod]
        public void SelectedNodesDeletedFromTheMenuAreUndoneAndRedone()
        {
            Node line1 = tree.Nodes[0].Nodes[0];
            line1.Select(false);
            Assert.IsTrue(tree.CanDelete);
            tree.DeleteClicked(this, EventArgs.Empty);
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line2=12", "Office=2" }, Rows());
            Assert.IsTrue(tree.CommandStack.Undo());
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line1=5", "  Motor=30", "  Valve=4", " Line2=12", "Office=2" }, Rows());
            Assert.IsTrue(tree.CommandStack.Redo());
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line2=12", "Office=2" }, Rows());
        }

        [TestMethod]
        public void SelectedNodeMovedDownIsUndoneAndRedone()
        {
            tree.Nodes[0].Nodes[0].Select(false);
            Assert.IsTrue(tree.CanMoveDown);
            tree.MoveDownClicked(this, EventArgs.Empty);
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line2=12", " Line1=5", "  Motor=30", "  Valve=4", "Office=2" }, Rows());
            Assert.IsTrue(tree.CommandStack.Undo());
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line1=5", "  Motor=30", "  Valve=4", " Line2=12", "Office=2" }, Rows());
            Assert.IsTrue(tree.CommandStack.Redo());
            Assert.AreEqual("Line2", tree.Nodes[0].Nodes[0].GetText(0));
        }

        [TestMethod]
        public void SortByColumnIsUndoneAndKeptAfterAnEdit()
        {
            tree.ColumnStyles[1].SortMode = SortMode.AllNumber;
            tree.SortNodes(tree.Nodes[0].Nodes[0], false, 1);
            CollectionAssert.AreEqual(new[] { "Motor", "Valve" }, tree.Nodes[0].Nodes[0].Nodes.Cast<Node>().Select(n => n.GetText(0)).ToArray());
            tree.SortNodes(null, true, 1);
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line1=5", "  Valve=4", "  Motor=30", " Line2=12", "Office=2" }, Rows());
            Assert.AreEqual(SortState.Up, tree.ColumnStyles[1].SortState);
            var edit = new CellEditCommand(tree.Nodes[0], 1, "1", "3");
            tree.CommandStack.Push(edit);
            Assert.IsTrue(edit.Redo());
            CollectionAssert.AreEqual(new[] { "Office", "Plant" }, tree.Nodes.Cast<Node>().Select(n => n.GetText(0)).ToArray(), "an edit in the sorted column keeps the order");
            Assert.IsTrue(tree.CommandStack.Undo());
            Assert.IsTrue(tree.CommandStack.Undo());
            CollectionAssert.AreEqual(new[] { "Plant=1", " Line1=5", "  Motor=30", "  Valve=4", " Line2=12", "Office=2" }, Rows());
        }

        [TestMethod]
        public void FindMovesToTheNextMatchAndReplaceAllEditsEachCell()
        {
            tree.Nodes[0].ExpandAll();
            tree.Nodes[0].Select(false);
            Assert.IsTrue(tree.Find("Line", FindFlags.None));
            Assert.AreEqual("Line1", tree.SelectedNodes.Single().GetText(0));
            Assert.IsTrue(tree.Find("Line", FindFlags.None));
            Assert.AreEqual("Line2", tree.SelectedNodes.Single().GetText(0));
            Assert.IsFalse(tree.Find("Line", FindFlags.None), "no match after the last one without wrap-around");
            Assert.IsTrue(tree.Find("line", FindFlags.WrapAround));
            Assert.AreEqual("Line1", tree.SelectedNodes.Single().GetText(0));
            Assert.IsFalse(tree.Find("line", FindFlags.MatchCase | FindFlags.WrapAround));
            Assert.AreEqual(2, tree.ReplaceAll("Line", "Cell", FindFlags.None));
            CollectionAssert.AreEqual(new[] { "Plant=1", " Cell1=5", "  Motor=30", "  Valve=4", " Cell2=12", "Office=2" }, Rows());
            Assert.AreEqual(3, tree.ReplaceAll("2", "7", FindFlags.None), "both cells of a row are replaced");
            CollectionAssert.AreEqual(new[] { "Plant=1", " Cell1=5", "  Motor=30", "  Valve=4", " Cell7=17", "Office=7" }, Rows());
        }

        [TestMethod]
        public void StateSavedIsRestoredIntoTheTree()
        {
            tree.Nodes[0].Expand();
            tree.Nodes[0].Nodes[0].Expand();
            tree.Nodes[0].Nodes[0].Nodes[1].Select(false);
            tree.ColumnStyles[1].Width = 80;
            var state = tree.State;
            var saved = new MIVEZA.Files.TreeViewState();
            using (var text = new System.IO.StringWriter())
            {
                using (var writer = System.Xml.XmlWriter.Create(text)) state.Write(writer);
                using (var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(text.ToString()))) { reader.MoveToContent(); saved.Read(reader); }
            }
            tree.CollapseAll();
            tree.DeselectAll();
            tree.ColumnStyles[1].Width = 120;
            tree.State = saved;
            Assert.IsTrue(tree.Nodes[0].Nodes[0].IsExpanded);
            Assert.IsFalse(tree.Nodes[0].Nodes[1].IsExpanded);
            Assert.AreEqual("Valve", tree.SelectedNodes.Single().GetText(0));
            Assert.AreEqual(80, tree.ColumnStyles[1].Width);
        }

        [TestMethod]
        public void ZoomShowsTheSelectedSubTreeUntilRestored()
        {
            Node line1 = tree.Nodes[0].Nodes[0];
            tree.Nodes[0].Expand();
            line1.Select(false);
            Assert.IsTrue(tree.CanZoomIn);
            tree.ZoomInClicked(this, EventArgs.Empty);
            Assert.AreSame(line1, tree.ZoomedNode);
            Assert.AreEqual(3, tree.GetNodeCount(true, true));
            Assert.AreSame(line1, tree.GetNode(0));
            Assert.AreEqual(2, line1.Nodes[1].Row);
            Assert.AreEqual(-1, tree.Nodes[1].Row, "nodes outside the zoomed sub-tree have no row");
            tree.RestoreZoomClicked(this, EventArgs.Empty);
            Assert.IsNull(tree.ZoomedNode);
            Assert.AreEqual(6, tree.GetNodeCount(true, true));
            Assert.AreEqual(5, tree.Nodes[1].Row);
        }
    }
}
