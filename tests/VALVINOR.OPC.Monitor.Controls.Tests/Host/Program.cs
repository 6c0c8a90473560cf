using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MIVEZA.TreeView;
using VALVINOR.OPC.Monitor.Auxiliaries;
using VALVINOR.OPC.Monitor.Controls;
using VALVINOR.OPC.MonitorData;
using TreeControl = MIVEZA.TreeView.Control;

/// <summary>
/// Hosts the server browser, the item view, the alarm view and the history view, runs one job against the
/// simulated OPC servers (OPC_SIMULATION) and prints what the views show: project, read, write, ack, csv.
/// </summary>
static class Program
{
    static Form form;
    static ServerBrowser browser;
    static ItemView items;
    static AlarmView alarms;
    static HistoryView history;

    [STAThread]
    static int Main(string[] args)
    {
        Logger.MessageAdded += Log;
        form = new Form { Width = 900, Height = 700 };
        browser = new ServerBrowser { Dock = DockStyle.Left, Width = 300 };
        var tabs = new TabControl { Dock = DockStyle.Fill };
        items = new ItemView { Dock = DockStyle.Fill };
        alarms = new AlarmView { Dock = DockStyle.Fill };
        history = new HistoryView { Dock = DockStyle.Fill };
        foreach (var view in new System.Windows.Forms.Control[] { items, alarms, history, new PropertiesWindow { Dock = DockStyle.Fill } })
        {
            var page = new TabPage(view.GetType().Name);
            page.Controls.Add(view);
            tabs.TabPages.Add(page);
        }
        form.Controls.Add(tabs);
        form.Controls.Add(browser);
        form.Shown += (s, e) => form.BeginInvoke((Action)(() => Guarded(() => Run(args[0], args.Skip(1).ToArray()))));
        Application.Run(form);
        return 0;
    }

    static void Log(object sender, MessageAddedEventArgs e)
    {
        Console.WriteLine("log: " + e.Message);
    }

    static void After(int milliseconds, Action action)
    {
        var timer = new Timer { Interval = milliseconds };
        timer.Tick += (s, e) => { timer.Stop(); Guarded(action); };
        timer.Start();
    }

    static void Guarded(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e);
            Exit();
        }
    }

    /// <summary>Lets the servers go (their finalizers would start threads while the runtime shuts down) and ends.</summary>
    static void Exit()
    {
        foreach (Node node in Tree(browser).Nodes.Cast<Node>().ToArray())
        {
            var server = (node.UserData as BrowseItem)?.UserData as Server;
            if (server == null) continue;
            server.Dispose();
            GC.SuppressFinalize(server);
        }
        Logger.MessageAdded -= Log;
        Application.Exit();
    }

    static TreeControl Tree(System.Windows.Forms.Control view)
    {
        return view.Controls.OfType<TreeControl>().First();
    }

    static void Print(string prefix, NodeCollection nodes, string indent = "")
    {
        foreach (Node node in nodes)
        {
            Console.WriteLine(prefix + indent + string.Join(" | ", Enumerable.Range(0, node.Cells.Count).Select(node.GetText)));
            if (node.Nodes != null) Print(prefix, node.Nodes, indent + "  ");
        }
    }

    static Node Find(NodeCollection nodes, string text)
    {
        foreach (Node node in nodes)
        {
            if (node.GetText(0) == text) return node;
            var found = node.Nodes == null ? null : Find(node.Nodes, text);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>Connects the data server, browses it and puts its Speed item into the item view's folder.</summary>
    static void AddSpeed(Action then)
    {
        new Server("Sim.OpcServer.1", "localhost", true, false, true);
        After(1000, () =>
        {
            var tree = Tree(browser);
            Find(tree.Nodes, "Plant").ExpandAll();
            Find(tree.Nodes, "Speed").Select(false);
            Console.WriteLine("inserted: " + items.InsertNodes(browser.CreateSelectedItemNodes()));
            After(1000, then);
        });
    }

    static void Run(string job, string[] args)
    {
        switch (job)
        {
            case "project":
                AddSpeed(() =>
                {
                    string folder = args[0];
                    string saved = FileHandling.SaveNodeCollectionAs(folder, "first", "omp", false, Tree(items).Nodes, Tree(browser).Nodes, null);
                    WaitMessageForm.HideWaitMessage();
                    Console.WriteLine("saved: " + Path.GetFileName(saved));
                    // A new project: the views emptied, the servers let go; then the saved one opened.
                    items.Clear(false);
                    browser.Clear();
                    NodeCollection loaded;
                    FileHandling.LoadXmlFile(saved, out loaded, null);
                    WaitMessageForm.HideWaitMessage();
                    Print("loaded: ", loaded);
                    items.InsertNodes(loaded);
                    // Folders open as they were saved, as the program's desktop opens them.
                    foreach (Node folderNode in Tree(items).Nodes)
                        if ((bool)((BrowseItem)folderNode.UserData).Properties["IsExpanded"].Value) folderNode.Expand();
                    After(1000, () =>
                    {
                        Print("items: ", Tree(items).Nodes);
                        string again = FileHandling.SaveNodeCollectionAs(folder, "second", "omp", false, Tree(items).Nodes, Tree(browser).Nodes, null);
                        WaitMessageForm.HideWaitMessage();
                        Console.WriteLine("same: " + (File.ReadAllText(saved) == File.ReadAllText(again)));
                        Exit();
                    });
                });
                break;
            case "read":
                AddSpeed(() =>
                {
                    Find(Tree(items).Nodes, "Plant.Line1.Speed").Select(false);
                    Console.WriteLine("read: " + items.ReadItemsSync());
                    After(1500, () => { Print("items: ", Tree(items).Nodes); Exit(); });
                });
                break;
            case "write":
                AddSpeed(() =>
                {
                    var tree = Tree(items);
                    Node speed = Find(tree.Nodes, "Plant.Line1.Speed");
                    speed.Select(false);
                    speed.BeginEdit(1);
                    tree.EditControl.Text = "16#002A";
                    tree.ValidateEdit();
                    After(1500, () => { Print("items: ", tree.Nodes); Exit(); });
                });
                break;
            case "ack":
                new Server("Sim.AlarmServer.1", "localhost", false, true, true);
                After(1500, () =>
                {
                    Print("alarms: ", Tree(alarms).Nodes);
                    alarms.AcknowledgeAllAlarms();
                    After(1500, () => { Print("alarms: ", Tree(alarms).Nodes); Exit(); });
                });
                break;
            case "csv":
                new Server("Sim.AlarmServer.1", "localhost", false, true, true);
                After(1500, () =>
                {
                    Print("history: ", Tree(history).Nodes);
                    // The export asks for the file in a save dialog: answer it with the file given.
                    Dialogs.AnswerSaveDialog(args[0]);
                    Console.WriteLine("exported: " + FileHandling.SaveHistoryToCsv(Tree(history).Nodes));
                    Exit();
                });
                break;
        }
    }
}
