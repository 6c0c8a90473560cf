using System;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	/// <summary>
	/// Application-wide notifications: changed options, added and removed servers, changed view properties.
	/// </summary>
	public static class GlobalEvents
	{
		public static event EventHandler ShowOpcPropertiesChanged;
		public static event EventHandler EventEntriesChanged;
		public static event EventHandler HistoryEntriesChanged;
		public static event EventHandler HistoryAutoLogChanged;
		public static event EventHandler HistoryLogSizeChanged;
		public static event EventHandler ServerAdded;
		public static event EventHandler ServerRemoved;
		public static event PropertyChangedEventHandler PropertyChanged;

		public static void RaiseShowOpcPropertiesChanged(object sender) { Raise(ShowOpcPropertiesChanged, sender); }
		public static void RaiseEventEntriesChanged(object sender) { Raise(EventEntriesChanged, sender); }
		public static void RaiseHistoryEntriesChanged(object sender) { Raise(HistoryEntriesChanged, sender); }
		public static void RaiseHistoryAutoLogChanged(object sender) { Raise(HistoryAutoLogChanged, sender); }
		public static void RaiseHistoryLogSizeChanged(object sender) { Raise(HistoryLogSizeChanged, sender); }
		public static void RaiseServerAdded(object server) { Raise(ServerAdded, server); }
		public static void RaiseServerRemoved(object server) { Raise(ServerRemoved, server); }

		/// <summary>Reports a property set in the properties window: its display name, name and new value.</summary>
		public static void RaisePropertyChanged(object sender, string textName, string name, object value)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(sender, new PropertyChangedEventArgs(textName, name, value));
		}

		private static void Raise(EventHandler handler, object sender)
		{
			if (handler != null)
				handler(sender, EventArgs.Empty);
		}
	}
}
