using System;

namespace MIVEZA.CPUInstaller
{
    public partial class EventIdMessage : CPUInstallerMessage
	{
		protected int eventId;
		
		protected MessageEventTypeWrapper messageReason;
		
		protected CanceledEventTypeWrapper cancelReason;
		
		public override string GetReason()
		{
			string text6;
			// The resource type picks which stored reason is reported; cancellation resources read
			// cancelReason, everything else reads messageReason.
			if (resourceType == ResourceType.CanceledEvent)
			{
				string text3 = cancelReason.ToString();
				GC.KeepAlive((object)this);
				text6 = text3;
			}
			else
			{
				string text = messageReason.ToString();
				GC.KeepAlive((object)this);
				text6 = text;
			}
			return text6;
		}
		
		public int GetEventId()
		{
			return eventId;
		}
		
		/// <summary>
		/// The help id is the event id itself.
		/// </summary>
		public override int GetHelpId()
		{
			return GetEventId();
		}
	}
}
