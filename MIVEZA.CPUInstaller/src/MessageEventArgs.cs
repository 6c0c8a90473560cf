/*
 * Event arguments for an informational event. An event id yields an EventIdMessage, a parameter
 * list yields an InformationMessage, and GetMessage returns whichever of the two was built.
 */
using System;
using System.Collections.Generic;

namespace MIVEZA.CPUInstaller
{
	public class MessageEventArgs : EventArgs, StateInfo
	{
		public CPUInstallerMessage message;
		
		public MessageEventArgs(MessageEventTypeWrapper type, int eventId)
		{
		message = new EventIdMessage(type, eventId);
		}
		
		public MessageEventArgs(MessageEventTypeWrapper type, IList<string> eventMessageParameters)
		{
		message = new InformationMessage(type, eventMessageParameters);
		}
		
		public virtual CPUInstallerMessage GetMessage()
		{
			return message;
		}
	}
}
