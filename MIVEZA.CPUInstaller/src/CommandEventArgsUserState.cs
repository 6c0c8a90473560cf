using System.Collections.Generic;
using System.Linq;
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    /// <summary>
    /// User state sent with command events, holding the reason and optional parameters as one
    /// CommandMessage.
    /// </summary>
    unsafe public class CommandEventArgsUserState : StateInfo
    {
        /// <summary>info about reason and status of the command event.</summary>
        public CPUInstallerMessage message;

        /* ################################### CONSTRUCTORS #################################################### */
        /// <summary>
        /// This event is raised when there is some new information available about the process of the copying. This event is used to collect the real status information from PVI and ANSL services called from the native component.
        /// </summary>
        /// <param name="reason">Information about the reason why the CommandEvent was triggered.</param>
        /// <param name="eventMessageParameters">Parameters for the event string, if the Reason isn't CommandEventType.SYSTEM, the parameter is null.</param>
        public CommandEventArgsUserState(CommandEventTypeWrapper reason, IList<string> eventMessageParameters)
        {
            // The parameter list is passed on unchanged, so a null list reaches CommandMessage.
            this.message = new CommandMessage(reason, eventMessageParameters);
        }

        /// <summary>
        /// Its for internal use only - Creates a status update from Pvi - This overloading schould only be used if Reason != CommandEventType.SYSTEM
        /// </summary>
        /// <param name="reason">Information about the reason why the CommandEvent was triggered.</param>
        public CommandEventArgsUserState(CommandEventTypeWrapper reason)
        {
            this.message = new CommandMessage(reason);
        }

        /// <summary>
        /// Returns the public message field, so a value assigned to the field is what callers get
        /// here.
        /// </summary>
        public virtual CPUInstallerMessage GetMessage()
        {
            return message;
        }
    }
}
