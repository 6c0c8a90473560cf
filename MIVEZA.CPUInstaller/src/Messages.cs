using System;
using System.Collections.Generic;
using System.Linq;

namespace MIVEZA.CPUInstaller
{
    /// <summary>The resource tables of the installer's message texts.</summary>
    public enum ResourceType
    {
        CanceledEvent,
        InformationEvent,
        CommandEvent
    }

    /// <summary>How a module download ended.</summary>
    public enum MODULEDOWNLOADRESULT
    {
        mdrRETRY,
        mdrNEEDDOREBOOT,
        mdrCANCELLATIONPENDING,
        mdrCANCELED,
        mdrERROR
    }

    /// <summary>
    /// A message of the installer: its reason names the text in the resource table of its type; the parameters fill the
    /// text's placeholders.
    /// </summary>
    public abstract class CPUInstallerMessage
    {
        protected ResourceType resourceType;

        protected IList<string> messageParameters = new List<string>();

        public abstract string GetReason();

        public virtual int GetHelpId()
        {
            return 0;
        }

        public ResourceType GetResourceType()
        {
            return resourceType;
        }

        public IList<string> GetMessageParameters()
        {
            return messageParameters;
        }

        /// <summary>
        /// The text of the reason with the parameters in its placeholders; parameters that a text has no placeholder for
        /// follow it in brackets. A reason without a text gives the reason.
        /// </summary>
        public virtual string GetFormattedMessage()
        {
            string text = InstallerResources.GetString(resourceType, GetReason());
            if (string.IsNullOrEmpty(text))
                text = GetReason();
            if (messageParameters.Count == 0)
                return text;
            return text.Contains("{0}") ? string.Format(text, messageParameters.Cast<object>().ToArray()) : text + " (" + string.Join(", ", messageParameters) + ")";
        }
    }

    /// <summary>Why an installation step was cancelled.</summary>
    public class CanceledMessage : CPUInstallerMessage
    {
        protected CanceledEventTypeWrapper reason;

        public CanceledMessage(CanceledEventTypeWrapper reason, IList<string> eventMessageParameters = null)
        {
            this.reason = reason;
            resourceType = ResourceType.CanceledEvent;
            messageParameters = eventMessageParameters ?? new List<string>();
        }

        public override string GetReason()
        {
            return reason.ToString();
        }
    }

    public partial class EventIdMessage
    {
        public EventIdMessage(CanceledEventTypeWrapper reason, int eventId)
        {
            cancelReason = reason;
            this.eventId = eventId;
            resourceType = ResourceType.CanceledEvent;
        }

        public EventIdMessage(MessageEventTypeWrapper reason, int eventId)
        {
            messageReason = reason;
            this.eventId = eventId;
            resourceType = ResourceType.InformationEvent;
        }
    }

    public partial class InformationMessage
    {
        public InformationMessage(MessageEventTypeWrapper reason, IList<string> eventMessageParameters = null)
        {
            this.reason = reason;
            resourceType = ResourceType.InformationEvent;
            messageParameters = eventMessageParameters ?? new List<string>();
        }
    }
}
