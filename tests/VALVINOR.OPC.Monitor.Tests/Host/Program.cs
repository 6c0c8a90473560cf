using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MIVEZA.TreeView;
using VALVINOR.OPC.Monitor;
using VALVINOR.OPC.Monitor.Controls;

/// <summary>
/// Opens the monitor's main window as its start does after the licence check, says "ready" once the window is up,
/// then carries out the commands of standard input on the window's thread: print (the item view's rows and the
/// properties pane's), save &lt;folder&gt; (the project, as a new file there), saveas &lt;file&gt; (through the save
/// dialog), open &lt;file&gt;.
/// </summary>
static class Program
{
    static MainForm main;

    [STAThread]
    static void Main()
    {
        main = new MainForm();
        main.Shown += (s, e) =>
        {
            Console.WriteLine("ready");
            new Thread(ReadCommands) { IsBackground = true }.Start();
        };
        Application.Run(main);
    }

    static void ReadCommands()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string command = line;
            main.Invoke(new Action(() => Run(command)));
        }
    }

    static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 2);
        Desktop desktop = main._desktop;
        switch (words[0])
        {
            case "print":
                Print("item: ", 3, Tree<ItemView>(desktop).Nodes, "");
                Print("property: ", 2, Tree<PropertiesWindow>(desktop).Nodes, "");
                Console.WriteLine("title: " + main.Text);
                break;
            case "save":
                VALVINOR.OPC.Monitor.Controls.Properties.Settings.Default.LastUsedSavePath = words[1];
                Console.WriteLine("saved: " + desktop.SaveProject(false, true) + " " + desktop.CurrentFileName);
                break;
            case "saveas":
                Dialogs.AnswerSaveDialog(words[1]);
                Console.WriteLine("saved: " + desktop.SaveProject(true, false) + " " + desktop.CurrentFileName);
                break;
            case "open":
                Console.WriteLine("opened: " + desktop.OpenProject(words[1]));
                break;
        }
        Console.WriteLine("done");
    }

    /// <summary>The tree-grid of the pane.</summary>
    static MIVEZA.TreeView.Control Tree<TPane>(System.Windows.Forms.Control parent) where TPane : System.Windows.Forms.Control
    {
        return Dialogs.All(Dialogs.All(parent).OfType<TPane>().First()).OfType<MIVEZA.TreeView.Control>().First();
    }

    static void Print(string prefix, int columns, NodeCollection nodes, string indent)
    {
        foreach (Node node in nodes)
        {
            Console.WriteLine(prefix + indent + string.Join(" | ", Enumerable.Range(0, columns).Select(node.GetText)));
            if (node.Nodes != null) Print(prefix, columns, node.Nodes, indent + "  ");
        }
    }
}
