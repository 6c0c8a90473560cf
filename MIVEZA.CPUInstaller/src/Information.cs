/*
 * Message that reports its reason as the ToString text of a stored enum value.
 */
using System;

namespace MIVEZA.CPUInstaller
{
	public class Information:CPUInstallerMessage {
        protected Enum reason;
        public override String GetReason()
        {
            return this.reason.ToString();
        }
	}
}
