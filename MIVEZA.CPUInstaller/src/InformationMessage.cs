/*
 * Message whose reason can be any enum value; GetReason returns that value's ToString text.
 */
using System;

namespace MIVEZA.CPUInstaller
{
	public partial class InformationMessage : CPUInstallerMessage
	{
		protected Enum reason;
		
		public override string GetReason()
		{
			string text = reason.ToString();
			GC.KeepAlive(this);
			return text;
		}
	}
}
