// Part of the OPC SDK stand-in (see Opc.cs): Alarms & Events: a connection to a simulated server, its areas, sources,
// condition names, categories and attributes, event subscriptions and acknowledgement of conditions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TsOpcNet.Ae
{
    public enum TsCAeServerState { Running, Failed, NoConfig, Suspended, Test, CommFault, Unknown }

    public class TsCAeServerStatus
    {
        public TsCAeServerState ServerState { get; set; }
        public string VendorInfo { get; set; }
    }

    public delegate void TsCAeGetStatusHandler(TsCAeServerStatus status, TsOpcResult result);
    public delegate void TsCAeEventChangedHandler(TsCAeEventNotification[] events, bool refresh, bool lastRefresh);

    [Flags]
    public enum TsCAeEventType { Simple = 1, Tracking = 2, Condition = 4, All = 7 }

    public enum TsCAeBrowseType { Area, Source }

    public class TsCAeCategory { public int ID { get; set; } public string Name { get; set; } }
    public class TsCAeAttribute { public int ID { get; set; } public string Name { get; set; } }
    public class TsCAeBrowseElement { public string Name { get; set; } public string QualifiedName { get; set; } }

    public class TsCAeSubscriptionState
    {
        public string Name { get; set; }
        public object ClientHandle { get; set; }
        public bool Active { get; set; }
        public int BufferTime { get; set; }
        public int MaxSize { get; set; }
    }

    public class TsCAeEventAcknowledgement
    {
        public string SourceName { get; set; }
        public string ConditionName { get; set; }
        public DateTime ActiveTime { get; set; }
        public int Cookie { get; set; }
    }

    public class TsCAeEventNotification
    {
        public object ClientHandle { get; set; }
        public string SourceID { get; set; }
        public DateTime Time { get; set; }
        public string Message { get; set; }
        public TsCAeEventType EventType { get; set; }
        public int EventCategory { get; set; }
        public int Severity { get; set; }
        public string ConditionName { get; set; }
        public string SubConditionName { get; set; }
        public int ChangeMask { get; set; }
        public int NewState { get; set; }
        public Da.Common.TsCDaQuality Quality { get; set; }
        public bool AckRequired { get; set; }
        public DateTime ActiveTime { get; set; }
        public int Cookie { get; set; }
        public string ActorID { get; set; }
        /// <summary>The changes this notification reports, by name.</summary>
        public string ChangeMaskAsText { get { return (ChangeMask & AcknowledgedChange) != 0 ? "Acknowledged" : "Active State"; } }

        internal const int ActiveChange = 1, AcknowledgedChange = 2;
        internal const int Enabled = 1, Active = 2, Acked = 4;
    }

    public class TsCAeServer : TsOpcServerConnection
    {
        /// <summary>The one condition category of the simulated servers.</summary>
        private const int ConditionCategory = 1;
        public List<TsCAeSubscription> Subscriptions { get; } = new List<TsCAeSubscription>();

        public event TsCAeGetStatusHandler ServerStatusChanged;

        public TsCAeServerStatus GetStatus()
        {
            string vendor;
            return new TsCAeServerStatus { ServerState = Running(out vendor) ? TsCAeServerState.Running : TsCAeServerState.CommFault, VendorInfo = vendor };
        }

        protected override void ReportStatus()
        {
            var handler = ServerStatusChanged;
            if (handler != null) handler(GetStatus(), TsOpcResult.S_OK);
        }

        public TsCAeCategory[] QueryEventCategories(int eventTypes)
        {
            return (eventTypes & (int)TsCAeEventType.Condition) != 0 ? new[] { new TsCAeCategory { ID = ConditionCategory, Name = "Condition" } } : new TsCAeCategory[0];
        }

        public TsCAeAttribute[] QueryEventAttributes(int category)
        {
            return category == ConditionCategory ? new[] { new TsCAeAttribute { ID = 1, Name = "Area" } } : new TsCAeAttribute[0];
        }

        /// <summary>The condition names of a source, or of a category (all of them).</summary>
        public string[] QueryConditionNames(string source)
        {
            return Simulation.Current.Conditions.Where(c => c.Source == source).Select(c => c.Name).Distinct().ToArray();
        }

        public string[] QueryConditionNames(int category)
        {
            return category == ConditionCategory ? Simulation.Current.Conditions.Select(c => c.Name).Distinct().ToArray() : new string[0];
        }

        /// <summary>The areas (dots between levels) or sources directly below an area ("" or null: the top).</summary>
        public TsCAeBrowseElement[] Browse(string area, TsCAeBrowseType type, string filter)
        {
            string prefix = string.IsNullOrEmpty(area) ? "" : area + ".";
            var conditions = Simulation.Current.Conditions;
            IEnumerable<string> names = type == TsCAeBrowseType.Source
                ? conditions.Where(c => c.Area == (area ?? "")).Select(c => c.Source)
                : conditions.Where(c => c.Area.StartsWith(prefix) && c.Area.Length > prefix.Length).Select(c => prefix + c.Area.Substring(prefix.Length).Split('.')[0]);
            return names.Distinct().Select(n => new TsCAeBrowseElement { Name = n.Substring(n.LastIndexOf('.') + 1), QualifiedName = n }).ToArray();
        }

        public object CreateSubscription(TsCAeSubscriptionState state)
        {
            var subscription = new TsCAeSubscription(state);
            Subscriptions.Add(subscription);
            return subscription;
        }

        /// <summary>Acknowledges conditions by source, name and cookie; the subscriptions report the change.</summary>
        public TsOpcResult[] AcknowledgeCondition(string acknowledgerId, string comment, TsCAeEventAcknowledgement[] conditions)
        {
            return conditions.Select(a =>
            {
                var condition = Simulation.Current.Conditions.FirstOrDefault(c => c.Source == a.SourceName && c.Name == a.ConditionName && c.Cookie == a.Cookie);
                if (condition == null)
                    return TsOpcResult.E_INVALIDARG;
                condition.Acknowledged = true;
                foreach (var subscription in Subscriptions)
                    subscription.Report(new[] { condition }, TsCAeEventNotification.AcknowledgedChange, acknowledgerId, false);
                return TsOpcResult.S_OK;
            }).ToArray();
        }
    }

    public class TsCAeSubscription
    {
        private readonly TsCAeSubscriptionState state;

        internal TsCAeSubscription(TsCAeSubscriptionState state) { this.state = state; }

        public event TsCAeEventChangedHandler EventChanged;

        public void SelectReturnedAttributes(int category, int[] attributes) { }

        /// <summary>Reports every condition of the server as it stands now.</summary>
        public void Refresh()
        {
            Report(Simulation.Current.Conditions.ToArray(), TsCAeEventNotification.ActiveChange, "", true);
        }

        internal void Report(Simulation.Condition[] conditions, int changeMask, string actor, bool refresh)
        {
            var handler = EventChanged;
            if (handler == null || !state.Active || conditions.Length == 0)
                return;
            var events = conditions.Select(c => new TsCAeEventNotification
            {
                ClientHandle = state.ClientHandle, SourceID = c.Source, Time = DateTime.Now, Message = c.Message,
                EventType = TsCAeEventType.Condition, EventCategory = 1, Severity = c.Severity, ConditionName = c.Name,
                SubConditionName = c.Name, ChangeMask = changeMask, ActorID = actor, ActiveTime = c.ActiveTime, Cookie = c.Cookie,
                NewState = TsCAeEventNotification.Enabled | TsCAeEventNotification.Active | (c.Acknowledged ? TsCAeEventNotification.Acked : 0),
                AckRequired = !c.Acknowledged, Quality = new Da.Common.TsCDaQuality(Da.Quality.GOOD),
            }).ToArray();
            ThreadPool.QueueUserWorkItem(s => handler(events, refresh, refresh));
        }
    }
}
