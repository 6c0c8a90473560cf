using System;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	/// <summary>A message added to the log.</summary>
	public class MessageAddedEventArgs : EventArgs
	{
		public MessageAddedEventArgs(string message) { Message = message; }
		public string Message { get; private set; }
	}

	/// <summary>A server added or removed.</summary>
	public class ServerChangedEventArgs : EventArgs
	{
		public ServerChangedEventArgs(IServer server) { Server = server; }
		public IServer Server { get; private set; }
	}

	/// <summary>Items whose value or error changed.</summary>
	public class ItemChangedEventArgs : EventArgs
	{
		public ItemChangedEventArgs(IItem[] items) { Items = items; }
		public IItem[] Items { get; private set; }
	}

	/// <summary>A view property set by the user: its display name, name and new value.</summary>
	public class PropertyChangedEventArgs : EventArgs
	{
		public PropertyChangedEventArgs(string textName, string name, object value)
		{
			TextName = textName;
			Name = name;
			Value = value;
		}
		public string TextName { get; private set; }
		public string Name { get; private set; }
		public object Value { get; private set; }
	}

	/// <summary>Alarms, events or history entries reported by a server, one property collection each.</summary>
	public class EventNotificationEventArgs : EventArgs
	{
		public EventNotificationEventArgs(ViewPropertyCollection[] eventItems) { EventItems = eventItems; }
		public ViewPropertyCollection[] EventItems { get; private set; }
	}
}
