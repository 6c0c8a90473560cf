/*
 * Event arguments for a canceled operation that wrap the cancel reason in a message chosen by
 * constructor. An event id yields an EventIdMessage, while a parameter list or no extra data
 * yields a CanceledMessage.
 */
using System;
using System.Collections.Generic;

namespace MIVEZA.CPUInstaller
{
	public class CanceledEventArgs : EventArgs, StateInfo
	{
		public CPUInstallerMessage message;
		
		public CanceledEventArgs(CanceledEventTypeWrapper cancelReason, int eventId)
		{
		message = new EventIdMessage(cancelReason, eventId);
		}
		
		public CanceledEventArgs(CanceledEventTypeWrapper cancelReason, IList<string> eventMessageParameters)
		{
		message = new CanceledMessage(cancelReason, eventMessageParameters);
		}
		
		public CanceledEventArgs(CanceledEventTypeWrapper cancelReason)
		{
		message = new CanceledMessage(cancelReason);
		}
		
		public virtual CPUInstallerMessage GetMessage()
		{
			return message;
		}
	}
}
