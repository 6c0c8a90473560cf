// Part of the OPC SDK stand-in (see Opc.cs): Data Access: a connection to a simulated server, browsing its address
// space, subscriptions that read, write and report value changes of their items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TsOpcNet.Da.Common;

namespace TsOpcNet.Da
{
    public enum TsCDaServerState { Running, Failed, NoConfig, Suspended, Test, CommFault, Unknown }

    public class TsCDaServerStatus
    {
        public TsCDaServerState ServerState { get; set; }
        public string VendorInfo { get; set; }
        public DateTime StartTime { get; set; }
    }

    public delegate void TsCDaGetStatusHandler(TsCDaServerStatus status, TsOpcResult result);
    public delegate void TsCDaDataChangedHandler(object subscriptionHandle, object requestHandle, TsCDaItemValueResult[] values);

    public enum TsCDaBrowseFilter { All, Branch, Item }

    public class TsCDaBrowseFilters
    {
        public TsCDaBrowseFilter BrowseFilter { get; set; }
        public bool ReturnAllProperties { get; set; }
        public bool ReturnPropertyValues { get; set; }
    }

    public class TsCDaBrowsePosition { }

    [Flags]
    public enum TsDaAccessRights { Readable = 1, Writable = 2, ReadWritable = 3 }

    /// <summary>An item property's identity.</summary>
    public struct TsDaProperty
    {
        public static readonly TsDaProperty DATATYPE = new TsDaProperty(1, "Item Canonical DataType");
        public static readonly TsDaProperty VALUE = new TsDaProperty(2, "Item Value");
        public static readonly TsDaProperty QUALITY = new TsDaProperty(3, "Item Quality");
        public static readonly TsDaProperty TIMESTAMP = new TsDaProperty(4, "Item Timestamp");
        public static readonly TsDaProperty ACCESSRIGHTS = new TsDaProperty(5, "Item Access Rights");

        public TsDaProperty(int code, string description) { Code = code; Description = description; }
        public int Code { get; private set; }
        public string Description { get; private set; }
        public override bool Equals(object obj) { return obj is TsDaProperty && ((TsDaProperty)obj).Code == Code; }
        public override int GetHashCode() { return Code; }
        public static bool operator ==(TsDaProperty a, TsDaProperty b) { return a.Code == b.Code; }
        public static bool operator !=(TsDaProperty a, TsDaProperty b) { return a.Code != b.Code; }
    }

    public class TsCDaItemProperty
    {
        public TsDaProperty ID { get; set; }
        public string Description { get; set; }
        public object Value { get; set; }
        public string ItemName { get; set; }
        public TsOpcResult Result { get; set; }
    }

    public class TsCDaBrowseElement
    {
        public string Name { get; set; }
        public string ItemName { get; set; }
        public string ItemPath { get; set; }
        public bool HasChildren { get; set; }
        public bool IsItem { get; set; }
        public TsCDaItemProperty[] Properties { get; set; }
    }

    /// <summary>The quality bits of a value.</summary>
    public enum Quality : byte { BAD = 0x00, UNCERTAIN = 0x40, GOOD = 0xC0, GOOD_NOVALUE1 = 0xD8 }

    public class TsCDaItem : TsOpcItem
    {
        public bool Active { get; set; } = true;
        public Type ReqType { get; set; }
    }

    public class TsCDaItemResult : TsCDaItem
    {
        public TsOpcResult Result { get; set; }
    }

    public class TsCDaItemValue : TsOpcItem
    {
        public object Value { get; set; }
        public TsCDaQuality Quality { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class TsCDaItemValueResult : TsCDaItemValue
    {
        public TsOpcResult Result { get; set; }
    }

    public class TsCDaSubscriptionState
    {
        public string Name { get; set; }
        public object ClientHandle { get; set; }
        public bool Active { get; set; } = true;
        public int UpdateRate { get; set; }
        public int KeepAlive { get; set; }
        public float Deadband { get; set; }
    }

    public class TsCDaServer : TsOpcServerConnection
    {
        private readonly List<TsCDaSubscription> subscriptions = new List<TsCDaSubscription>();

        public event TsCDaGetStatusHandler ServerStatusChanged;

        public TsCDaServerStatus GetStatus()
        {
            string vendor;
            return new TsCDaServerStatus { ServerState = Running(out vendor) ? TsCDaServerState.Running : TsCDaServerState.CommFault, VendorInfo = vendor };
        }

        protected override void ReportStatus()
        {
            var handler = ServerStatusChanged;
            if (handler != null) handler(GetStatus(), TsOpcResult.S_OK);
        }

        /// <summary>The branches and items one level below parent (null: the top level).</summary>
        public TsCDaBrowseElement[] Browse(TsOpcItem parent, TsCDaBrowseFilters filters, ref TsCDaBrowsePosition position)
        {
            string prefix = parent == null || string.IsNullOrEmpty(parent.ItemName) ? "" : parent.ItemName + ".";
            var elements = new List<TsCDaBrowseElement>();
            var seen = new HashSet<string>();
            foreach (var item in Simulation.Current.Items.Where(i => i.Name.StartsWith(prefix)))
            {
                string rest = item.Name.Substring(prefix.Length);
                string name = rest.Split('.')[0];
                bool isItem = name == rest;
                if (!seen.Add(name) || (filters.BrowseFilter == TsCDaBrowseFilter.Branch && isItem) || (filters.BrowseFilter == TsCDaBrowseFilter.Item && !isItem))
                    continue;
                var element = new TsCDaBrowseElement { Name = name, ItemName = prefix + name, HasChildren = !isItem, IsItem = isItem };
                if (isItem && filters.ReturnAllProperties)
                    element.Properties = Properties(item, filters.ReturnPropertyValues);
                elements.Add(element);
            }
            position = null;
            return elements.ToArray();
        }

        private static TsCDaItemProperty[] Properties(Simulation.Item item, bool values)
        {
            TsDaAccessRights rights = (item.Readable ? TsDaAccessRights.Readable : 0) | (item.Writable ? TsDaAccessRights.Writable : 0);
            var properties = new[]
            {
                new TsCDaItemProperty { ID = TsDaProperty.DATATYPE, Value = item.Type },
                new TsCDaItemProperty { ID = TsDaProperty.VALUE, Value = item.Value },
                new TsCDaItemProperty { ID = TsDaProperty.QUALITY, Value = new TsCDaQuality(Quality.GOOD) },
                new TsCDaItemProperty { ID = TsDaProperty.TIMESTAMP, Value = item.Timestamp },
                new TsCDaItemProperty { ID = TsDaProperty.ACCESSRIGHTS, Value = rights },
            };
            foreach (var property in properties)
            {
                property.Description = property.ID.Description;
                property.ItemName = item.Name;
                property.Result = TsOpcResult.S_OK;
                if (!values) property.Value = null;
            }
            return properties;
        }

        public object CreateSubscription(TsCDaSubscriptionState state)
        {
            var subscription = new TsCDaSubscription(this, state);
            subscriptions.Add(subscription);
            return subscription;
        }

        public void CancelSubscription(object subscription)
        {
            subscriptions.Remove(subscription as TsCDaSubscription);
            var s = subscription as TsCDaSubscription;
            if (s != null) s.Dispose();
        }

        /// <summary>Tells the other subscriptions of this connection about a written value.</summary>
        internal void NotifyWritten(Simulation.Item item)
        {
            foreach (var subscription in subscriptions.ToArray())
                subscription.Changed(item);
        }
    }

    public class TsCDaSubscription : IDisposable
    {
        private readonly TsCDaServer server;
        private TsCDaSubscriptionState state;
        private readonly Dictionary<int, TsCDaItem> items = new Dictionary<int, TsCDaItem>();
        private int nextHandle = 1;

        internal TsCDaSubscription(TsCDaServer server, TsCDaSubscriptionState state)
        {
            this.server = server;
            this.state = state;
        }

        public event TsCDaDataChangedHandler DataChanged;

        public bool IsDisposed { get; private set; }

        /// <summary>Takes items in; each gets a server handle, or E_UNKNOWN_ITEM_NAME. Active ones report their value.</summary>
        public TsCDaItemResult[] AddItems(TsCDaItem[] newItems)
        {
            var results = new List<TsCDaItemResult>();
            var report = new List<Simulation.Item>();
            foreach (var item in newItems)
            {
                var simulated = Simulation.Current.Find(item.ItemName);
                var result = new TsCDaItemResult { ItemName = item.ItemName, ItemPath = item.ItemPath, ClientHandle = item.ClientHandle, Active = item.Active };
                if (simulated == null)
                    result.Result = TsOpcResult.E_UNKNOWN_ITEM_NAME;
                else
                {
                    int handle = nextHandle++;
                    result.ServerHandle = handle;
                    result.Result = TsOpcResult.S_OK;
                    items[handle] = result;
                    if (item.Active) report.Add(simulated);
                }
                results.Add(result);
            }
            foreach (var simulated in report) Changed(simulated);
            return results.ToArray();
        }

        public TsOpcItemResult[] RemoveItems(TsOpcItem[] removed)
        {
            return removed.Where(i => i != null).Select(i => new TsOpcItemResult
            {
                ItemName = i.ItemName, ServerHandle = i.ServerHandle, ClientHandle = i.ClientHandle,
                Result = i.ServerHandle is int && items.Remove((int)i.ServerHandle) ? TsOpcResult.S_OK : TsOpcResult.E_INVALIDARG
            }).ToArray();
        }

        public TsCDaItemValueResult[] Read(TsCDaItem[] read)
        {
            return read.Select(i =>
            {
                var simulated = Simulation.Current.Find(i.ItemName);
                var result = new TsCDaItemValueResult { ItemName = i.ItemName, ClientHandle = i.ClientHandle, ServerHandle = i.ServerHandle };
                if (simulated == null)
                    result.Result = TsOpcResult.E_UNKNOWN_ITEM_NAME;
                else if (!simulated.Readable)
                    result.Result = TsOpcResult.E_BADRIGHTS;
                else
                {
                    result.Value = simulated.Value;
                    result.Quality = new TsCDaQuality(Quality.GOOD);
                    result.Timestamp = simulated.Timestamp;
                    result.Result = TsOpcResult.S_OK;
                }
                return result;
            }).ToArray();
        }

        /// <summary>Writes values (converted to the items' types); the subscriptions holding the items report the change.</summary>
        public TsOpcItemResult[] Write(TsCDaItemValue[] values)
        {
            return values.Select(v =>
            {
                TsCDaItem item;
                var result = new TsOpcItemResult { ServerHandle = v.ServerHandle, ClientHandle = v.ClientHandle };
                var simulated = v.ServerHandle is int && items.TryGetValue((int)v.ServerHandle, out item) ? Simulation.Current.Find(item.ItemName) : Simulation.Current.Find(v.ItemName);
                object value = simulated == null ? null : Simulation.Parse(v.Value, simulated.Type);
                result.ItemName = simulated == null ? v.ItemName : simulated.Name;
                if (simulated == null)
                    result.Result = TsOpcResult.E_UNKNOWN_ITEM_NAME;
                else if (!simulated.Writable)
                    result.Result = TsOpcResult.E_BADRIGHTS;
                else if (value == null)
                    result.Result = TsOpcResult.E_BADTYPE;
                else
                {
                    simulated.Value = value;
                    simulated.Timestamp = DateTime.Now;
                    result.Result = TsOpcResult.S_OK;
                    server.NotifyWritten(simulated);
                }
                return result;
            }).ToArray();
        }

        /// <summary>Changes the state: 8 the update rate, 16 the active flag, others everything.</summary>
        public TsCDaSubscriptionState ModifyState(int masks, TsCDaSubscriptionState newState)
        {
            if (masks == 8) state.UpdateRate = newState.UpdateRate;
            else if (masks == 16) state.Active = newState.Active;
            else state = newState;
            return state;
        }

        public TsCDaSubscriptionState GetState() { return state; }

        /// <summary>Reports an item's new value to the handler, from another thread as the real callbacks come.</summary>
        internal void Changed(Simulation.Item simulated)
        {
            var handler = DataChanged;
            var mine = items.Values.Where(i => i.ItemName == simulated.Name && i.Active).ToArray();
            if (handler == null || !state.Active || mine.Length == 0 || IsDisposed)
                return;
            var values = mine.Select(i => new TsCDaItemValueResult
            {
                ItemName = i.ItemName, ClientHandle = i.ClientHandle, ServerHandle = i.ServerHandle, Value = simulated.Value,
                Quality = new TsCDaQuality(Quality.GOOD), Timestamp = simulated.Timestamp, Result = TsOpcResult.S_OK
            }).ToArray();
            ThreadPool.QueueUserWorkItem(s => handler(state.ClientHandle, null, values));
        }

        public void Dispose() { IsDisposed = true; items.Clear(); }
    }
}

namespace TsOpcNet.Da.Common
{
    /// <summary>The quality of a value.</summary>
    public struct TsCDaQuality
    {
        public TsCDaQuality(Quality quality) { QualityBits = (byte)quality; }
        public byte QualityBits { get; set; }
        public override string ToString() { return Enum.IsDefined(typeof(Quality), QualityBits) ? ((Quality)QualityBits).ToString() : QualityBits.ToString(); }
    }
}
