// Part of the OPC SDK stand-in (see Opc.cs): the simulated OPC servers of this computer, read from the file that
// the environment variable OPC_SIMULATION names. Lines:
//   @server <name> <DA20,DA30,AE10 (any of them)> <vendor text>
//   <item path, dots between levels> <bool|byte|int16|uint16|int32|uint32|float|double|string>[[]] <value[,value...]> <r|w|rw>
//   @condition <area> <source> <condition> <severity> <message>
// Empty lines and lines starting with # are skipped. All servers share the one address space.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace TsOpcNet
{
    internal class Simulation
    {
        internal class Server { public string Name, Vendor; public Guid Guid; public List<TsOpcSpecification> Specifications = new List<TsOpcSpecification>(); }

        internal class Item
        {
            public string Name;
            public Type Type;
            public object Value;
            public bool Readable, Writable;
            public DateTime Timestamp = DateTime.Now;
        }

        internal class Condition
        {
            public string Area, Source, Name, Message;
            public int Severity, Cookie;
            public bool Acknowledged;
            public DateTime ActiveTime = DateTime.Now;
        }

        public readonly List<Server> Servers = new List<Server>();
        public readonly List<Item> Items = new List<Item>();
        public readonly List<Condition> Conditions = new List<Condition>();

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>
        {
            { "bool", typeof(bool) }, { "byte", typeof(byte) }, { "int16", typeof(short) }, { "uint16", typeof(ushort) },
            { "int32", typeof(int) }, { "uint32", typeof(uint) }, { "float", typeof(float) }, { "double", typeof(double) },
            { "string", typeof(string) },
        };

        static Simulation current;
        static string currentPath;

        /// <summary>The simulation of the file OPC_SIMULATION names (none: no servers), read again when the name changes.</summary>
        public static Simulation Current
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("OPC_SIMULATION");
                lock (types)
                {
                    if (current == null || path != currentPath)
                    {
                        current = path != null && File.Exists(path) ? Read(path) : new Simulation();
                        currentPath = path;
                    }
                    return current;
                }
            }
        }

        static Simulation Read(string path)
        {
            var simulation = new Simulation();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words[0] == "@server" && words.Length >= 3)
                {
                    var server = new Server { Name = words[1], Vendor = string.Join(" ", words.Skip(3)), Guid = Guid.NewGuid() };
                    foreach (string spec in words[2].Split(','))
                        server.Specifications.Add(spec == "AE10" ? TsOpcSpecification.OPC_AE_10 : spec == "DA30" ? TsOpcSpecification.OPC_DA_30 : TsOpcSpecification.OPC_DA_20);
                    simulation.Servers.Add(server);
                }
                else if (words[0] == "@condition" && words.Length >= 6)
                    simulation.Conditions.Add(new Condition
                    {
                        Area = words[1], Source = words[2], Name = words[3], Severity = int.Parse(words[4]),
                        Message = string.Join(" ", words.Skip(5)), Cookie = simulation.Conditions.Count + 1
                    });
                else if (words.Length >= 4)
                {
                    bool array = words[1].EndsWith("[]");
                    Type type = types[words[1].TrimEnd('[', ']')];
                    var item = new Item { Name = words[0], Type = array ? type.MakeArrayType() : type, Readable = words[3].Contains("r"), Writable = words[3].Contains("w") };
                    item.Value = Parse(words[2], item.Type);
                    simulation.Items.Add(item);
                }
            }
            return simulation;
        }

        /// <summary>Converts a value to the type, elementwise for arrays (text: comma-separated); null when it does not fit.</summary>
        public static object Parse(object value, Type type)
        {
            try
            {
                if (!type.IsArray)
                    return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                var values = value is string ? ((string)value).Split(',') : ((Array)value).Cast<object>().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), values.Length);
                for (int i = 0; i < values.Length; i++)
                    array.SetValue(System.Convert.ChangeType(values[i], type.GetElementType(), CultureInfo.InvariantCulture), i);
                return array;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Item Find(string name)
        {
            return Items.FirstOrDefault(i => i.Name == name);
        }

        public static bool IsThisComputer(TsOpcComputerInfo computer)
        {
            string name = computer == null ? null : computer.ComputerName;
            return string.IsNullOrEmpty(name) || name == "localhost" || name == "127.0.0.1"
                || string.Equals(name, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        public Server FindServer(string name, TsOpcComputerInfo computer)
        {
            return IsThisComputer(computer) ? Servers.FirstOrDefault(s => s.Name == name) : null;
        }
    }
}
