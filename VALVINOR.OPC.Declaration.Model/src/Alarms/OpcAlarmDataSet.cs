/*
 * Describes one threshold set of an alarm: its kind (LoLoSet, LoSet, HiSet, HiHiSet or DigSet),
 * whether it is enabled, the trigger value, message text, severity and whether acknowledgement is
 * required. Each constructor stores the kind, and then SetDataToDefault fills the other five
 * fields from per-kind defaults through three static lookup methods. The six-argument Init
 * replaces every field at once; Clone and OpcAlarmDigital.Clone use it to copy values. Equals and
 * GetHashCode read the same six properties.
 */
using System;
using System.Linq;
using System.Text;
using VALVINOR.OPC.Declaration.Properties;

namespace VALVINOR.OPC.Declaration.Model.Alarms
{
    [Serializable]
    public class OpcAlarmDataSet : OpcObject, ICloneable
    {
        /// <summary>
        /// Unlike OpcAlarm's kind, this one is not nullable, so every data set holds one of these
        /// values.
        /// </summary>
        public enum OpcAlarmDataSetTypes
        {
            LoLoSet,
            LoSet,
            HiSet,
            HiHiSet,
            DigSet
        }

        /// <summary>
        /// Property name strings for the six data set fields.
        /// </summary>
        public const String SetType_PropertyName = "SetType";
        public const String Enabled_PropertyName = "Enabled";
        public const String AlarmValuePropertyName = "AlarmValue";
        public const String MessageBody_PropertyName = "MessageBody";
        public const String Severity_PropertyName = "Severity";
        public const String RequiredAknowledge_PropertyName = "RequiredAknowledge";

        /// <summary>
        /// Per-kind defaults read by the CalculateDefault methods; for example, a HiSet starts at
        /// alarm value 90.0 with severity 500, and a HiHiSet at 100.0 with severity 850.
        /// </summary>
        public static readonly double ALARM_VALUE_DIGITAL_DEFAULT = 0.0;
        public static readonly double ALARM_VALUE_LOLO_DEFAULT = 0.0;
        public static readonly double ALARM_VALUE_LO_DEFAULT = 10.0;
        public static readonly double ALARM_VALUE_HI_DEFAULT = 90.0;
        public static readonly double ALARM_VALUE_HIHI_DEFAULT = 100.0;
        /// <summary>
        /// Shared by every kind in SetDataToDefault.
        /// </summary>
        public static readonly bool ENABLED_DEFAULT = true;
        public static readonly String MESSAGE_BODY_DIGITAL_DEFAULT = Resources.AlarmDigital_MessageBody_Default;
        public static readonly String MESSAGE_BODY_LOLO_DEFAULT =Resources.AlarmLimit_MessageBody_LoLo_Default;
        public static readonly String MESSAGE_BODY_LO_DEFAULT = Resources.AlarmLimit_MessageBody_Lo_Defaul;
        public static readonly String MESSAGE_BODY_HI_DEFAULT = Resources.AlarmLimit_MessageBody_Hi_Defaul;
        public static readonly String MESSAGE_BODY_HIHI_DEFAULT = Resources.AlarmLimit_MessageBody_HiHi_Default;
        public static readonly int SEVERITY_DIGITAL_DEFAULT = 500;
        public static readonly int SEVERITY_LOLO_DEFAULT = 850;
        public static readonly int SEVERITY_LO_DEFAULT = 500;
        public static readonly int SEVERITY_HI_DEFAULT = 500;
        public static readonly int SEVERITY_HIHI_DEFAULT = 850;
        public static readonly bool REQUIRED_ACKNOWLEDGE_DEFAULT = true;

        private OpcAlarmDataSetTypes setType;
        private bool? enabled;
        private double? alarmValue;
        private string messageBody;
        private int? severity;
        private bool? requiredAknowledge;


        /// <summary>
        /// The base constructor tags the object ALARM_DATA_SET, and Init then resets every other
        /// field to the defaults for the given kind.
        /// </summary>
        public OpcAlarmDataSet(OpcAlarmDataSetTypes dataType)
            : base(OpcTypes.ALARM_DATA_SET)
        {
            Init(dataType);
        }

        /// <summary>
        /// With no argument the set is a DigSet, so it starts with alarm value 0.0 and severity
        /// 500.
        /// </summary>
        public OpcAlarmDataSet()
            : base(OpcTypes.ALARM_DATA_SET)
        {
            Init(OpcAlarmDataSetTypes.DigSet);
        }

        /// <summary>
        /// SetType must be assigned before SetDataToDefault, because every per-kind default is
        /// looked up from SetType.
        /// </summary>
        private void Init(OpcAlarmDataSetTypes dataType)
        {
            SetType = dataType;
   
            SetDataToDefault();
        }

        /// <summary>
        /// Resets the five non-kind fields and keeps SetType. Calling it after changing SetType
        /// brings the values in line with the new kind; for example, switching to LoSet gives alarm
        /// value 10.0, severity 500 and the LoSet message.
        /// </summary>
        public void SetDataToDefault()
        {
            Enabled = ENABLED_DEFAULT;
            MessageBody = CalculateDefaultMessageBodyValue(SetType);
            Severity = CalculateDefaultSeverityValue(SetType);
            RequiredAknowledge = REQUIRED_ACKNOWLEDGE_DEFAULT;
            AlarmValue = CalculateDefaultAlarmValue(SetType);
        }

        /// <summary>
        /// Returns the default trigger value for a kind; the default branch is reached only for a
        /// value outside the declared enum, such as a cast integer, and gives 0.0.
        /// </summary>
        public static double CalculateDefaultAlarmValue(OpcAlarmDataSetTypes dataType)
        {
            var setValue = 0.0;
            switch (dataType)
            {
                case OpcAlarmDataSetTypes.DigSet:
                    setValue = ALARM_VALUE_DIGITAL_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.LoLoSet:
                    setValue = ALARM_VALUE_LOLO_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.LoSet:
                    setValue = ALARM_VALUE_LO_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.HiSet:
                    setValue = ALARM_VALUE_HI_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.HiHiSet:
                    setValue = ALARM_VALUE_HIHI_DEFAULT;
                    break;
                default:
                    setValue = 0.0;
                    break;
            }
            return setValue;
        }

        /// <summary>
        /// Returns the default severity for a kind: 850 for LoLoSet and HiHiSet, 500 for LoSet,
        /// HiSet and DigSet, and 0 for an undeclared enum value.
        /// </summary>
        public static int CalculateDefaultSeverityValue(OpcAlarmDataSetTypes dataType)
        {
            var severity = 0;
            switch (dataType)
            {
                case OpcAlarmDataSetTypes.DigSet:
                    severity = SEVERITY_DIGITAL_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.LoLoSet:
                    severity = SEVERITY_LOLO_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.LoSet:
                    severity = SEVERITY_LO_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.HiSet:
                    severity = SEVERITY_HI_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.HiHiSet:
                    severity = SEVERITY_HIHI_DEFAULT;
                    break;
                default:
                    severity = 0;
                    break;

            }
            return severity;
        }

        /// <summary>
        /// Returns the resource message for a kind, or an empty string for an undeclared enum
        /// value.
        /// </summary>
        public static string CalculateDefaultMessageBodyValue(OpcAlarmDataSetTypes dataType)
        {
            var message = "";
            switch (dataType)
            {
                case OpcAlarmDataSetTypes.DigSet:
                    message = MESSAGE_BODY_DIGITAL_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.LoLoSet:
                    message = MESSAGE_BODY_LOLO_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.LoSet:
                    message = MESSAGE_BODY_LO_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.HiSet:
                    message = MESSAGE_BODY_HI_DEFAULT;
                    break;
                case OpcAlarmDataSetTypes.HiHiSet:
                    message =  MESSAGE_BODY_HIHI_DEFAULT;
                    break;
                default:
                    message = "";
                    break;

            }
            return message;
        }

        public OpcAlarmDataSetTypes SetType
        {
            get { return setType; }
            set { setType = value; }
        }

        public double? AlarmValue
        {
            get { return alarmValue; }
            set { alarmValue = value; }
        }

        public bool? Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public string MessageBody
        {
            get { return messageBody; }
            set { messageBody = value; }
        }

        public int? Severity
        {
            get { return severity; }
            set { severity = value; }
        }

        public bool? RequiredAknowledge
        {
            get { return requiredAknowledge; }
            set { requiredAknowledge = value; }
        }

        /// <summary>
        /// Nullable fields without a value append nothing after their label, since
        /// StringBuilder.Append ignores a null object.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append("Alarm Set data type: ");
            sb.Append(GetDataSetTypeAsString());
            sb.Append("; enabled: ");
            sb.Append(Enabled);
            sb.Append("; alarm value: ");
            sb.Append(AlarmValue);
            sb.Append("; message body: ");
            sb.Append(MessageBody);
            sb.Append("; severity: ");
            sb.Append(Severity);
            sb.Append("; required aknowledge: ");
            sb.Append(RequiredAknowledge);

            return sb.ToString();
        }

        /// <summary>
        /// Maps SetType to its resource display label for ToString; an undeclared enum value gives
        /// an empty string.
        /// </summary>
        private string GetDataSetTypeAsString()
        {
            string retVal;

            switch (SetType)
            {
                case OpcAlarmDataSetTypes.LoLoSet:
                    retVal = Resources.AlarmDataSet_TypeLowLow;
                    break;
                case OpcAlarmDataSetTypes.LoSet:
                    retVal = Resources.AlarmDataSet_TypeLow;
                    break;
                case OpcAlarmDataSetTypes.HiSet:
                    retVal = Resources.AlarmDataSet_TypeHigh;
                    break;
                case OpcAlarmDataSetTypes.HiHiSet:
                    retVal = Resources.AlarmDataSet_TypeHighHigh;
                    break;
                case OpcAlarmDataSetTypes.DigSet:
                    retVal = Resources.AlarmDataSet_TypeDigital;
                    break;

                default:
                    retVal = "";
                    break;
            }
            return retVal;
        }
  

        /// <summary>
        /// Accepts any OpcAlarmDataSet and compares all six fields. The nullable bool and int
        /// fields use lifted ==, where two nulls are equal, and AlarmValue and MessageBody go
        /// through Tools.AreEqual.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool retVal = false;

            if (obj is OpcAlarmDataSet)
            {
                OpcAlarmDataSet dataSet = obj as OpcAlarmDataSet;
                retVal = SetType == dataSet.SetType &&
                         Enabled == dataSet.Enabled &&
                         Tools.AreEqual(AlarmValue, dataSet.AlarmValue) &&
                         Tools.AreEqual(MessageBody, dataSet.MessageBody) &&
                         Severity == dataSet.Severity &&
                         RequiredAknowledge == dataSet.RequiredAknowledge;

            }
            return retVal;
        }

        /// <summary>
        /// XORs the six field hashes, with nulls contributing 0; SetType is not nullable, so its
        /// hash is always included.
        /// </summary>
        public override int GetHashCode()
        {
            return SetType.GetHashCode() ^
                   (Enabled == null ? 0 : Enabled.GetHashCode()) ^
                   (AlarmValue == null ? 0 : AlarmValue.GetHashCode()) ^
                   (MessageBody == null ? 0 : MessageBody.GetHashCode()) ^
                   (Severity == null ? 0 : Severity.GetHashCode()) ^
                   (RequiredAknowledge == null ? 0 : RequiredAknowledge.GetHashCode());
        }

        /// <summary>
        /// The constructor first fills the kind defaults, and Init then overwrites them with this
        /// set's six values, so the copy matches the source field for field.
        /// </summary>
        public override object Clone()
        {
            OpcAlarmDataSet dataSet = new OpcAlarmDataSet(SetType);
            dataSet.Init(SetType, this.Enabled, this.alarmValue, this.MessageBody, this.Severity, this.RequiredAknowledge);

            return dataSet;
        }

        /// <summary>
        /// Public so that callers such as OpcAlarmDigital.Clone can load all values in one call. It
        /// writes the fields directly and applies no defaults, so null arguments are stored as
        /// null.
        /// </summary>
        public void Init(OpcAlarmDataSetTypes aType, bool? anEnabled, double? anAlarmValue, string aMessageBody, int? aSeverity, bool? aRequiredAknowledge)
        {
            SetType = aType;
            enabled = anEnabled;
            alarmValue = anAlarmValue;
            messageBody = aMessageBody;
            severity = aSeverity;
            requiredAknowledge = aRequiredAknowledge;
        }
    }
}
