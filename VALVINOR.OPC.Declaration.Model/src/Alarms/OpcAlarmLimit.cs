/*
 * Models a limit alarm that holds a nullable dead band and four threshold data sets, kept in array
 * slots 0 to 3 in the order LoLo, Lo, Hi, HiHi. The constructor fills those slots. GetDataSet maps
 * each type to its slot, and ToString, Equals, GetHashCode and Clone all reach the data sets
 * through GetDataSet, so they depend on the array keeping that length and order. Clone builds
 * fresh data sets field by field, then hands them with the base alarm fields to Init, which swaps
 * in the whole array.
 */
using System;
using System.Text;
using System.Xml.Serialization;


namespace VALVINOR.OPC.Declaration.Model.Alarms
{
    /// <summary>
    ///   <para>OpcAlarmLimit.</para>
    /// </summary>
    [Serializable()]
    public class OpcAlarmLimit : OpcAlarm, ICloneable
    {
        #region constant definition

        /// <summary>
        /// Dead band given to every new instance by the constructor; Clone and Init overwrite it
        /// with the source or argument value.
        /// </summary>
        public static readonly int DEADBAND_DEFAULT = 1;

        /// <summary>
        /// String names matching the DeadBand and DataSets properties.
        /// </summary>
        public const string DeadBand_PropertyName = "DeadBand";
        public const string DataSets_PropertyName = "DataSets";

        #endregion constant definition

        #region members

        /// <summary>
        /// Nullable: Equals compares with lifted ==, so two nulls are equal and null differs from
        /// any number, and GetHashCode counts null as 0.
        /// </summary>
        private int? deadBand;
        /// <summary>
        /// The slot index encodes the type (0 LoLo, 1 Lo, 2 Hi, 3 HiHi); an array shorter than four
        /// set through DataSets or Init makes GetDataSet throw IndexOutOfRangeException.
        /// </summary>
        private OpcAlarmDataSet[] dataSets;

        /// <summary>
        /// Array length used by the constructor and Clone, one slot per threshold type.
        /// </summary>
        public const int DATA_SET_NUMBER = 4;

        #endregion members

        /// <summary>
        /// Passes the Limit alarm type to the base and sets OpcType, then creates one empty data
        /// set per threshold in slot order.
        /// </summary>
        public OpcAlarmLimit()
            : base(OpcAlarmTypes.Limit)
        {
            this.OpcType = OpcTypes.ALARM_LIMIT;
            this.deadBand = DEADBAND_DEFAULT;
            dataSets = new OpcAlarmDataSet[DATA_SET_NUMBER];
            dataSets[0] = new OpcAlarmDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoLoSet);
            dataSets[1] = new OpcAlarmDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoSet);
            dataSets[2] = new OpcAlarmDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiSet);
            dataSets[3] = new OpcAlarmDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiHiSet);
        }

        #region properties

        public int? DeadBand
        {
            get { return deadBand; }
            set { deadBand = value; }
        }

        /// <summary>
        /// XmlSerializer writes each array item as a sibling LimitAlarmDefinitionData element with
        /// no wrapping element; on reading, the setter receives an array sized by however many such
        /// elements the XML holds.
        /// </summary>
        [XmlElementAttribute("LimitAlarmDefinitionData")]
        public OpcAlarmDataSet[] DataSets
        {
            get { return dataSets; }
            set { dataSets = value; }
        }

        /// <summary>
        /// Returns the stored object itself, not a copy, so changes made through the result alter
        /// this alarm; any type outside the four cases yields null.
        /// </summary>
        public OpcAlarmDataSet GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes dataSetType)
        {
            switch (dataSetType)
            {
                case OpcAlarmDataSet.OpcAlarmDataSetTypes.LoLoSet:
                    return dataSets[0];
                case OpcAlarmDataSet.OpcAlarmDataSetTypes.LoSet:
                    return dataSets[1];
                case OpcAlarmDataSet.OpcAlarmDataSetTypes.HiSet:
                    return dataSets[2];
                case OpcAlarmDataSet.OpcAlarmDataSetTypes.HiHiSet:
                    return dataSets[3];
                default:
                    return null;
            }
        }

        #endregion properties

        #region functions

        /// <summary>
        /// Base text followed by the LoLo, Lo, Hi and HiHi data set texts, each joined by "; "; a
        /// null slot throws NullReferenceException here.
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            String strTemp = base.ToString();
            sb.Append(strTemp);
            sb.Append("; ");
            strTemp = GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoLoSet).ToString();
            sb.Append(strTemp);
            sb.Append("; ");
            strTemp = GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoSet).ToString();
            sb.Append(strTemp);
            sb.Append("; ");
            strTemp = GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiSet).ToString();
            sb.Append(strTemp);
            sb.Append("; ");
            strTemp = GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiHiSet).ToString();
            sb.Append(strTemp);
            return sb.ToString();
        }

        /// <summary>
        /// True only when obj is an OpcAlarmLimit whose base fields, dead band and all four data
        /// sets compare equal; null or any other type gives false because the is test fails.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is OpcAlarmLimit)
            {
                OpcAlarmLimit alarmLimitTmp = obj as OpcAlarmLimit;
                if (base.Equals(alarmLimitTmp) &&
                                this.DeadBand == alarmLimitTmp.DeadBand &&
                                this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoLoSet).Equals(alarmLimitTmp.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoLoSet)) &&
                                this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoSet).Equals(alarmLimitTmp.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoSet)) &&
                                this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiSet).Equals(alarmLimitTmp.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiSet)) &&
                                this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiHiSet).Equals(alarmLimitTmp.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiHiSet)))
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// XORs the base hash, the dead band hash and the four data set hashes, the same fields
        /// Equals compares, so equal alarms hash alike as long as each part's hash agrees with its
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return
                base.GetHashCode() ^
                (this.DeadBand != null ? this.DeadBand.GetHashCode() : 0) ^
                this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoLoSet).GetHashCode() ^
                this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoSet).GetHashCode() ^
                this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiSet).GetHashCode() ^
                this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiHiSet).GetHashCode();
        }

        /// <summary>
        /// Deep-copies the data sets so the clone shares none with this alarm: each slot gets a new
        /// OpcAlarmDataSet with Enabled, AlarmValue, MessageBody, Severity and RequiredAknowledge
        /// copied over.
        /// </summary>
        public override object Clone()
        {
            OpcAlarmLimit aTmp = new OpcAlarmLimit();

            OpcAlarmDataSet[] dataSetTmp = new OpcAlarmDataSet[OpcAlarmLimit.DATA_SET_NUMBER];
            OpcAlarmDataSet item;

            item = this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoLoSet);
            dataSetTmp[0] = new OpcAlarmDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoLoSet);
            dataSetTmp[0].Init(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoLoSet, item.Enabled, item.AlarmValue, item.MessageBody, item.Severity, item.RequiredAknowledge);

            item = this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoSet);
            dataSetTmp[1] = new OpcAlarmDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoSet);
            dataSetTmp[1].Init(OpcAlarmDataSet.OpcAlarmDataSetTypes.LoSet, item.Enabled, item.AlarmValue, item.MessageBody, item.Severity, item.RequiredAknowledge);

            item = this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiSet);
            dataSetTmp[2] = new OpcAlarmDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiSet);
            dataSetTmp[2].Init(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiSet, item.Enabled, item.AlarmValue, item.MessageBody, item.Severity, item.RequiredAknowledge);

            item = this.GetDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiHiSet);
            dataSetTmp[3] = new OpcAlarmDataSet(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiHiSet);
            dataSetTmp[3].Init(OpcAlarmDataSet.OpcAlarmDataSetTypes.HiHiSet, item.Enabled, item.AlarmValue, item.MessageBody, item.Severity, item.RequiredAknowledge);


            // Base alarm state reaches the clone only through the values passed here: name,
            // description, update rate and the return-to-normal settings.
            aTmp.Init(this.Name, this.Description, this.DeadBand, this.UpdateRate, this.ReturnToNormal, this.ReturnToNormalMessage,dataSetTmp);
            return aTmp;
        }

        /// <summary>
        /// Resets the base as a Limit alarm, then stores the dead band and sets OpcType; aDataSets
        /// is stored as given, without a copy or any check of length or slot order.
        /// </summary>
        public void Init(String aName, String aDescription, int? aDeadband, Int64? anUpdateRate, bool? aReturnToNormal, String aReturnToNormalMessage,
                         OpcAlarmDataSet[] aDataSets)
        {
            base.Init(OpcAlarmTypes.Limit, aName, aDescription, anUpdateRate, aReturnToNormal, aReturnToNormalMessage);
            this.deadBand = aDeadband;
            this.OpcType = OpcTypes.ALARM_LIMIT;
            this.dataSets = aDataSets;
        }
        #endregion functions
    }
}
