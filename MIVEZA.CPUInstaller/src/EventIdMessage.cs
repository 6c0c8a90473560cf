/*
 * Message keyed by a numeric event id, which also serves as its help id. GetReason reports the
 * stored reason that matches resourceType: the cancel reason for CanceledEvent and the message
 * reason for any other type.
 */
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
			string reason;
			if (resourceType == ResourceType.CanceledEvent)
			{
				reason = cancelReason.ToString();
				GC.KeepAlive(this);
			}
			else
			{
				reason = messageReason.ToString();
				GC.KeepAlive(this);
			}
			return reason;
		}
		
		public int GetEventId()
		{
			return eventId;
		}
		
		public override int GetHelpId()
		{
			return GetEventId();
		}
	}
}
