using System;
using MELVANOR.Hardware.RaySource.Comet.Messages.Commands;
using MELVANOR.Hardware.RaySource.Comet.Messages.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MELVANOR.Hardware.RaySource.Comet.Messages
{
    /// <summary>
    /// The JSON lines of the pipes: one object a line.
    /// </summary>
    public static class MessageSerializer
    {
        public static string Serialize(RaySourceResponse response)
        {
            return JsonConvert.SerializeObject(response, Formatting.None);
        }

        /// <summary>
        /// The command of a line, as the class that its CommandType needs; null when the line is no JSON object
        /// with a CommandType.
        /// </summary>
        public static RaySourceCommand DeserializeCommand(string line)
        {
            try
            {
                var json = JObject.Parse(line);
                string commandType = (string)json["CommandType"];
                if (string.IsNullOrEmpty(commandType))
                    return null;
                switch (commandType)
                {
                    case "Initialize": return json.ToObject<InitializeCommand>();
                    case "SetVoltage": return json.ToObject<SetVoltageCommand>();
                    case "SetCurrent": return json.ToObject<SetCurrentCommand>();
                    case "SetPowerMode": return json.ToObject<SetPowerModeCommand>();
                    default: return json.ToObject<RaySourceCommand>();
                }
            }
            catch (JsonException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
