using System;

namespace VALVINOR.OPC.MonitorData
{
	/// <summary>
	/// Indexes of the monitor's icons, in the order the views load them (021's Resources.LoadIcons).
	/// </summary>
	public enum BitmapImageIndices
	{
		Wait = 0,
		Server = 1,
		ServerOk = 2,
		ServerError = 4,
		Folder = 7,
		Item = 12,
		Property = 15,
		AlarmActive = 17,
		AlarmAcked = 18,
		Condition = 19,
		AlarmReset = 20,
		EventSource = 21,
		Items = 22,
		Alarms = 23,
		Events = 24,
	}

	/// <summary>Kind of an A&amp;E notification, as shown in the views.</summary>
	public enum EventType { Unknown, Event, Track, Error }

	/// <summary>Kinds of OPC server a search looks for.</summary>
	[Flags]
	public enum ServerType { WriteOnly = 1, Storage = 2 }

	/// <summary>Leaves a search or connect step with a message for the log.</summary>
	public class ReturnException : Exception
	{
		public ReturnException(string reason) : base(reason) { Reason = reason; }

		public string Reason { get; private set; }
	}
}
