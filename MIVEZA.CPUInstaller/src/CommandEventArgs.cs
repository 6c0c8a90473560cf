/*
 * Builds command event arguments that carry a CommandMessage, created from a reason with or
 * without message parameters, and exposes that reason as text.
 */
using System;
using System.Collections.Generic;

namespace MIVEZA.CPUInstaller
{
    public partial class CommandMessage : CPUInstallerMessage 
    {

        protected Enum reason;
        public override string GetReason()
        {
            string ret = reason.ToString();
            // Keeps this object reachable until the reason has been converted to text, so it
            // cannot be collected mid-call; a null reason throws on the line above.
            GC.KeepAlive(this);
            return ret;
        }
    }
    public class CommandEventArgs : StateInfo
    {
        public CPUInstallerMessage message;
        public CommandEventArgs(CommandEventTypeWrapper reason, IList<string> eventMessageParameters)
            : base()
        {
            this.message = new CommandMessage(reason, eventMessageParameters);
        }
        public CommandEventArgs(CommandEventTypeWrapper reason)
            : base()
        {
            this.message = new CommandMessage(reason);
        }

        public virtual CPUInstallerMessage GetMessage()
        {
            return this.message;
        }
    }
}
