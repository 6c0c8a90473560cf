using System;
using System.Linq;
using System.Windows.Forms;
using MIVEZA.TreeView;
using VALVINOR.OPC.Monitor.Auxiliaries;
using VALVINOR.OPC.MonitorData;
using TreeControl = MIVEZA.TreeView.Control;

/// <summary>
/// Runs one job of the OPC monitor data layer against the simulated OPC servers (OPC_SIMULATION) and prints what
/// comes back: init, search, browse, items, alarm.
/// </summary>
static class Program
{
    static Form form;
    static TreeControl tree;

    [STAThread]
    static int Main(string[] args)
    {
        Logger.MessageAdded += (s, e) => Console.WriteLine("log: " + e.Message);
        form = new Form { Width = 600, Height = 500 };
        tree = new TreeControl { Dock = DockStyle.Fill };
        form.Controls.Add(tree);
        form.Shown += (s, e) => form.BeginInvoke((Action)(() => Guarded(() => Run(args[0]))));
        Application.Run(form);
        return 0;
    }

    /// <summary>Runs the action after the given milliseconds, with the message loop running meanwhile.</summary>
    static void After(int milliseconds, Action action)
    {
        var timer = new Timer { Interval = milliseconds };
        timer.Tick += (s, e) => { timer.Stop(); Guarded(action); };
        timer.Start();
    }

    /// <summary>Prints what fails, and ends the program then.</summary>
    static void Guarded(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e);
            Application.Exit();
        }
    }

    /// <summary>Lets the servers go (their finalizers would start threads while the runtime shuts down) and ends.</summary>
    static void Exit(params Server[] servers)
    {
        foreach (var server in servers)
        {
            server.Dispose();
            GC.SuppressFinalize(server);
        }
        Application.Exit();
    }

    static void Print(NodeCollection nodes, string indent = "")
    {
        foreach (Node node in nodes)
        {
            Console.WriteLine("node: " + indent + node.GetText(0));
            if (node.Nodes != null) Print(node.Nodes, indent + "  ");
        }
    }

    static void Run(string job)
    {
        switch (job)
        {
            case "init":
                var foundation = new Foundation();
                Console.WriteLine("init: " + foundation.Init() + " " + foundation.LastOccuredException?.Message);
                Application.Exit();
                break;
            case "search":
                var connect = new ConnectServer { Dock = DockStyle.Fill };
                form.Controls.Add(connect);
                connect.BringToFront();
                ((Button)connect.Controls.Find("btnSearch", true).Single()).PerformClick();
                After(500, () =>
                {
                    var found = (TreeControl)connect.Controls.OfType<TreeControl>().Single();
                    Print(found.Nodes);
                    Server added = null;
                    GlobalEvents.ServerAdded += (s, e) => { added = (Server)s; Console.WriteLine("added: " + added.Name); };
                    found.Nodes[0].Select(false);
                    Console.WriteLine("connect: " + connect.Connect());
                    Exit(added);
                });
                break;
            case "browse":
                GlobalEvents.ServerAdded += (s, e) => tree.Nodes.Add(((Server)s).ServerNode);
                var server = new Server("Sim.OpcServer.1", "localhost", true, false, true);
                server.RefreshTree();
                After(1000, () => { Print(tree.Nodes); Exit(server); });
                break;
            case "items":
                var da = new Server("Sim.OpcServer.1", "localhost", true, false, false);
                var item = (Item)da.CreateItem(true, false, "Plant.Line1.Speed", "", "Speed");
                item.Path = "Folder1";
                item.FullPath = "Folder1\\Speed";
                item.Initialize();
                da.ValueChanged += (s, e) => Console.WriteLine("changed: " + string.Join(",", e.Items.Select(i => i.Name + "=" + i.TextValue)));
                da.ConnectNewItems();
                Console.WriteLine("read: " + item.ReadValueSync() + " " + item.TextValue + " " + item.DataType.ActualType.Name);
                Console.WriteLine("write: " + item.WriteValue("16#002A"));
                Console.WriteLine("read: " + item.ReadValueSync() + " " + item.TextValue);
                try
                {
                    item.WriteValue("fast");
                }
                catch (Exception e)
                {
                    Console.WriteLine("write bad: " + e.Message);
                }
                var levels = (Item)da.CreateItem(true, false, "Plant.Line2.Levels", "", "Levels");
                levels.Path = "Folder1";
                levels.FullPath = "Folder1\\Levels";
                levels.Initialize();
                da.ConnectNewItems();
                levels.ReadValueSync();
                Console.WriteLine("element: " + levels.WriteArrayValue("7", "1") + " " + levels.ReadValueSync() + " " + levels.TextValue);
                item.Shutdown();
                da.RemoveItems();
                Console.WriteLine("removed: " + item.ReadValueSync());
                After(500, () => Exit(da));
                break;
            case "xml":
                var saved = new Server("Sim.OpcServer.1", "localhost", true, false, false);
                var document = new System.Xml.XmlDocument();
                var element = document.CreateElement("Server");
                saved.SaveServerInfoToXmlElement(element, document);
                Console.WriteLine("xml: " + element.OuterXml);
                var loaded = new Server(element, false, "1.2");
                Console.WriteLine("loaded: " + loaded.Name);
                Exit(saved, loaded);
                break;
            case "alarm":
                var ae = new Server("Sim.AlarmServer.1", "localhost", false, true, false);
                ViewPropertyCollection alarm = null;
                ae.AlarmNotification += (s, e) =>
                {
                    foreach (var properties in e.EventItems)
                    {
                        Console.WriteLine("alarm: " + string.Join(", ", new[] { "AlarmColumnSource", "AlarmColumnCondition", "AlarmColumnState" }
                            .Where(properties.Contains).Select(k => properties[k].TextValue)));
                        alarm = alarm ?? properties;
                    }
                };
                ae.RefreshTree();
                After(1000, () =>
                {
                    ae.AcknowledgeCondition(alarm["AlarmColumnSource"].TextValue, alarm["AlarmColumnCondition"].TextValue,
                        (DateTime)alarm["AlarmPropertyActiveTime"].Value, (int)alarm["AlarmPropertyCookie"].Value);
                    After(1000, () => Exit(ae));
                });
                break;
        }
    }
}
