/*
 * Models an alarm definition as a serializable OpcObject tagged ALARM, holding a nullable alarm
 * kind, a name, a description, an update rate and return-to-normal settings. On construction the
 * private Init fills every field from the static defaults, and CalculateDefaultAlarmName picks the
 * name from the kind. Subclasses pass their kind through the protected constructor. They use the
 * protected six-argument Init to copy field values, as Clone does here. Equals and GetHashCode
 * read the same six properties.
 */
using System;
using System.Linq;
using System.Text;
using VALVINOR.OPC.Declaration.Properties;

namespace VALVINOR.OPC.Declaration.Model.Alarms
{
    [Serializable]
    public class OpcAlarm : OpcObject, ICloneable
    {
        #region Static

        /// <summary>
        /// The kind is stored as a nullable value, so an alarm can have no kind at all, which is
        /// distinct from NoAlarmType.
        /// </summary>
        public enum OpcAlarmTypes
        {
            NoAlarmType,
            Digital,
            Limit
        }


        /// <summary>
        /// Property name strings for the six alarm fields; each matches the public property of the
        /// same name below.
        /// </summary>
        public const String AlarmType_PropertyName = "AlarmType";
        public const String Name_PropertyName = "Name";
        public const String Description_PropertyName = "Description";
        public const String Path_PropertyName = "Path";
        public const String UpdateRate_PropertyName = "UpdateRate";
        public const String ReturnToNormal_PropertyName = "ReturnToNormal";
        public const String ReturnToNormalMessage_PropertyName = "ReturnToNormalMessage";

        /// <summary>
        /// Defaults applied by the private Init; the update rate starts at 5000 and
        /// return-to-normal starts off.
        /// </summary>
        public static readonly String ALARM_DIGITAL_NAME_DEFAULT = Resources.AlarmDigital_Name_Default;
        public static readonly String ALARM_LIMIT_NAME_DEFAULT = Resources.AlarmLimit_Name_Default;
        public static readonly string DESCRIPTION_DEFAULT = "";
        public static readonly long UPDATE_RATE_DEFAULT = 5000L;
        public static readonly bool RETURN_TO_NORMAL_DEFAULT = false;
        public static readonly String RETURN_TO_NORMAL_MESSAGE_DEFAULT =
            Resources.Alarm_ReturnToNormalMessage_Default;
        #endregion


        private OpcAlarmTypes? alarmType;
        private string name;
        private string description;
        private long? updateRate;
        private bool? returnToNormal;
        private string returnToNormalMessage;

        /// <summary>
        /// Subclasses use this to fix the alarm kind; the object is tagged ALARM here, and a
        /// subclass may retag OpcType afterwards.
        /// </summary>
        protected OpcAlarm(OpcAlarmTypes? anAlarmType)
            : base(OpcTypes.ALARM)
        {
            Init(anAlarmType);
        }

        /// <summary>
        /// Passes a null kind, so the name defaults to an empty string and IsDigital and IsLimit
        /// both return false.
        /// </summary>
        public OpcAlarm()
            : this(null)
        {
        }

        /// <summary>
        /// Description and UpdateRate go through their setters, which only store the value, so the
        /// effect matches the direct field writes beside them.
        /// </summary>
        private void Init(OpcAlarmTypes? anAlarmType)
        {
            alarmType = anAlarmType;
            name = CalculateDefaultAlarmName(anAlarmType);
            Description = DESCRIPTION_DEFAULT;
            UpdateRate = UPDATE_RATE_DEFAULT;
            returnToNormal = RETURN_TO_NORMAL_DEFAULT;
            returnToNormalMessage = RETURN_TO_NORMAL_MESSAGE_DEFAULT; 
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public OpcAlarmTypes? AlarmType
        {
            get { return alarmType; }
            set { alarmType = value; }
        }

        public long? UpdateRate
        {
            get { return updateRate; }
            set { updateRate = value; }
        }

        public bool? ReturnToNormal
        {
            get { return returnToNormal; }
            set { returnToNormal = value; }
        }

        public string ReturnToNormalMessage
        {
            get { return returnToNormalMessage; }
            set { returnToNormalMessage = value; }
        }
        
        /// <summary>
        /// A null kind compares unequal to Digital under lifted nullable comparison, so this
        /// returns false for it.
        /// </summary>
        public bool IsDigital()
        {
            return alarmType == OpcAlarmTypes.Digital;
        }

        public bool IsLimit()
        {
            return alarmType == OpcAlarmTypes.Limit;
        }

        /// <summary>
        /// Nullable fields holding no value append nothing, since StringBuilder.Append ignores a
        /// null object, so an empty update rate shows only its label before the next separator.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
                       
            // Only the alarm-type label comes from resources; the other labels are fixed English
            // text.
            sb.Append(Resources.AlarmType);
            sb.Append(": ");
            sb.Append(GetAlarmTypeAsString());

            sb.Append("; name: ");
            sb.Append(Name);

            sb.Append("; description: ");
            sb.Append(Description);

            sb.Append("; update rate: ");
            sb.Append(UpdateRate);

            sb.Append("; is returnToNormal: ");
            sb.Append(ReturnToNormal);

            sb.Append("; ReturnToNormal message: ");
            sb.Append(ReturnToNormalMessage);
   
            return sb.ToString();
        }

        public string GetAlarmTypeAsString()
        {
            return GetAlarmTypeAsString(AlarmType);
        }

        /// <summary>
        /// Maps a kind to its default name: null and NoAlarmType both give an empty string, while
        /// Digital and Limit give their resource strings. The private Init calls this, so the name
        /// set at construction follows the kind passed in.
        /// </summary>
        public static string CalculateDefaultAlarmName(OpcAlarmTypes? type)
        {
            string retVal = null;
            if (type == null)
            {
                return "";
            }

            switch (type)
            {
                case OpcAlarmTypes.Digital:
                    retVal = ALARM_DIGITAL_NAME_DEFAULT;
                    break;
                case OpcAlarmTypes.Limit:
                    retVal = ALARM_LIMIT_NAME_DEFAULT;
                    break;
                default:
                    retVal = "";
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Same mapping shape as CalculateDefaultAlarmName, but it returns the display label for
        /// the kind rather than a default name; null and NoAlarmType give an empty string.
        /// </summary>
        public static string GetAlarmTypeAsString(OpcAlarmTypes? type)
        {
            string retVal = null;
            if (type == null)
            {
                return "";
            }

            switch (type)
            {
                case OpcAlarmTypes.Digital:
                    retVal = Resources.AlarmTypeDigital;
                    break;
                case OpcAlarmTypes.Limit:
                    retVal = Resources.AlarmTypeLimit;
                    break;
                default:
                    retVal = "";
                    break;
            }
            return retVal;
        }



        /// <summary>
        /// Uses exact type equality, so a class derived from any of the three listed types returns
        /// false; a null argument throws NullReferenceException.
        /// </summary>
        public static bool IsAlarmType(Type type)
        {
            return type.Equals(typeof (OpcAlarm)) ||
                   type.Equals(typeof (OpcAlarmDigital)) ||
                   type.Equals(typeof (OpcAlarmLimit));
        }

        /// <summary>
        /// Accepts any OpcAlarm and compares only the six fields declared here; the nullable kind,
        /// rate and flag use lifted ==, where two nulls are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool retVal = false;

            if (obj is OpcAlarm)
            {
                OpcAlarm alarm = obj as OpcAlarm;
                retVal = AlarmType == alarm.AlarmType &&
                         Tools.AreEqual(Name, alarm.Name) &&
                         Tools.AreEqual(Description, alarm.Description) &&
                         UpdateRate == alarm.UpdateRate &&
                         ReturnToNormal == alarm.ReturnToNormal &&
                         Tools.AreEqual(ReturnToNormalMessage, alarm.ReturnToNormalMessage);
            }
            return retVal;
        }

        /// <summary>
        /// XORs the hash of each of the six fields, with a null field contributing 0; for example,
        /// an alarm whose fields are all null hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return (AlarmType == null ? 0 : AlarmType.GetHashCode()) ^
                   (Name == null ? 0 : Name.GetHashCode()) ^
                   (Description == null ? 0 : Description.GetHashCode()) ^
                   (UpdateRate == null ? 0 : UpdateRate.GetHashCode()) ^
                   (ReturnToNormal == null ? 0 : ReturnToNormal.GetHashCode()) ^
                   (ReturnToNormalMessage == null ? 0 : ReturnToNormalMessage.GetHashCode()) ;
        }

        /// <summary>
        /// Overwrites all six fields directly and applies no defaults, so null arguments are stored
        /// as null.
        /// </summary>
        protected void Init(OpcAlarmTypes? anAlarmType, string aName, string aDescription, long? anUpdateRate, bool? aReturnToNormal, string aReturnToNormalMessage)
        {
            alarmType = anAlarmType;
            name = aName;
            description = aDescription;
            updateRate = anUpdateRate;
            returnToNormal = aReturnToNormal;
            returnToNormalMessage = aReturnToNormalMessage;
        }

        /// <summary>
        /// Builds a plain OpcAlarm, whose constructor sets defaults, then copies this alarm's six
        /// fields over those defaults.
        /// </summary>
        public override object Clone()
        {
            OpcAlarm alarm = new OpcAlarm();
            alarm.Init(AlarmType, Name, Description, UpdateRate, ReturnToNormal, ReturnToNormalMessage);
            return alarm;
        }
    }
}
