/*
 * Extends the alarm with one DigSet threshold data set and retags the object as ALARM_DIGITAL.
 * ToString, Equals and GetHashCode combine the base alarm fields with that data set, and Clone
 * rebuilds both parts through the two Init methods.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using VALVINOR.OPC.Declaration.Properties;

namespace VALVINOR.OPC.Declaration.Model.Alarms
{
    [Serializable]
    public class OpcAlarmDigital : OpcAlarm, ICloneable
    {
        public const String DataSet_PropertyName = "DataSet";

        private OpcAlarmDataSet dataSet;

        /// <summary>
        /// The base constructor has already set the name to the digital default and tagged the
        /// object ALARM, so OpcType is overwritten here.
        /// </summary>
        public OpcAlarmDigital()
            : base(OpcAlarmTypes.Digital)
        {
            dataSet = new OpcAlarmDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.DigSet);
            OpcType = OpcTypes.ALARM_DIGITAL;
        }

        /// <summary>
        /// Under XmlSerializer the data set is written as the element DigitalAlarmDefinitionData
        /// rather than DataSet.
        /// </summary>
        [XmlElement("DigitalAlarmDefinitionData")]
        public OpcAlarmDataSet DataSet
        {
            get { return dataSet; }
            set { dataSet = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            string aStr = base.ToString();
            sb.Append(aStr);
            sb.Append(": ");
            aStr = dataSet.ToString();
            sb.Append(aStr);
            return sb.ToString();
        }

        /// <summary>
        /// Requires both the base alarm fields and the data set to be equal; an OpcAlarm that is
        /// not an OpcAlarmDigital gives false here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is OpcAlarmDigital)
            {
                OpcAlarmDigital alarmDig = obj as OpcAlarmDigital;
                bool retVal = base.Equals(alarmDig) &&
                              dataSet.Equals(alarmDig.DataSet);
                return retVal;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ dataSet.GetHashCode();
        }

        /// <summary>
        /// Loads the new alarm's own data set with this alarm's values, keeping DigSet as its kind,
        /// and then passes it back through Init, so the copy does not share a data set object with
        /// the source.
        /// </summary>
        public override object Clone()
        {
            OpcAlarmDigital digitalAlarm = new OpcAlarmDigital();
            digitalAlarm.DataSet.Init(OpcAlarmDataSet.OpcAlarmDataSetTypes.DigSet, this.dataSet.Enabled,
                                      this.dataSet.AlarmValue, this.dataSet.MessageBody, this.dataSet.Severity,
                                      this.dataSet.RequiredAknowledge);
            digitalAlarm.Init(Name, Description, UpdateRate, ReturnToNormal, ReturnToNormalMessage, digitalAlarm.DataSet);
            return digitalAlarm;
        }

        /// <summary>
        /// Calls the protected base Init with the kind fixed to Digital; the given data set is
        /// stored as a reference, not copied.
        /// </summary>
        public void Init(string aName, string aDescription, long? anUpdateRate, bool? aReturnToNormal, string aReturnToNormalMessage, OpcAlarmDataSet aDataSet)
        {
            Init(OpcAlarmTypes.Digital, aName, aDescription, anUpdateRate, aReturnToNormal, aReturnToNormalMessage);
            OpcType = OpcTypes.ALARM_DIGITAL;
            DataSet = aDataSet;
        }
    }
}
