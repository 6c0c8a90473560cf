using System;
using System.Text;
using System.Xml.Serialization;

namespace VALVINOR.OPC.Declaration.Model.Tags
{
    /// <summary>
    /// Container class for value data.
    /// </summary>
    [global::System.Serializable, XmlType("Values")]
    public class OpcTagValuesData : OpcObject, System.ICloneable
    {
        /// <summary>
        /// Name of the is manual property.
        /// </summary>
        public const string IsManual_propertyName = "IsManual";
        
        /// <summary>
        /// Name of the manual value property.
        /// </summary>
        public const string ManualValue_propertyName = "ManualValue";
        #region Statics
        /// <summary>
        /// Default value for is manual member.
        /// </summary>
        public static readonly bool? IS_MANUAL_DEFAULT;
        /// <summary>
        /// Default value for manual values member.
        /// </summary>
        public static readonly string MANUAL_VALUE_DEFAULT;
        #endregion
        #region Members
        private bool? isManual;
        private string manualValue;
        #endregion
        #region Static Constructor
        /// <summary>
        /// Static class constructor.
        /// </summary>
        static OpcTagValuesData()
        {
            // Defaults describe a tag whose value is not set by hand, with an empty manual value.
            IS_MANUAL_DEFAULT = false;
            MANUAL_VALUE_DEFAULT = "";
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Base class constructor.
        /// </summary>
        public OpcTagValuesData()
            : base(OpcTypes.TAG_VALUES_DATA)
        {
            this.SetDataDefault();
        }

        /// <summary>
        /// Sets the default values of this instance.
        /// </summary>
        public void SetDataDefault()
        {
            // Goes through the ManualValue setter, so the null-to-empty rule holds from
            // construction on.
            this.IsManual = IS_MANUAL_DEFAULT;
            this.ManualValue = MANUAL_VALUE_DEFAULT;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="aIsManual">are the values manual?</param>
        /// <param name="aManualValue">manual value</param>
        private void Init(bool? aIsManual, string aManualValue)
        {
            this.IsManual = aIsManual;
            this.ManualValue = aManualValue;

            // Setting values from the given
            this.OpcType = OpcTypes.TAG_VALUES_DATA;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns or sets if the values are manual.
        /// </summary>
        public bool? IsManual
        {
            get { return isManual; }
            set { this.isManual = value; }
        }

        /// <summary>
        /// Manual value
        /// </summary>
        public string ManualValue
        {
            get { return manualValue; }
            set
            {
                // Null is stored as "", so ManualValue never returns null. Equals and GetHashCode
                // depend on this because they call instance methods on the value without a null
                // check.
                if(Object.ReferenceEquals(value, null))
                {
                    // This makes a value set to null and one set to "" indistinguishable, and they
                    // count as equal.
                    manualValue = "";
                }
                else
                {
                    manualValue = value;
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        /// <returns>representation string</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("; is manual: ");
            sb.Append(this.IsManual);

            sb.Append("; manual value: ");
            sb.Append(this.ManualValue);

            return sb.ToString();
        }

        /// <summary>
        /// Equals method.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>true if it is the same object.</returns>
        public override bool Equals(object obj)
        {
            if (obj is OpcTagValuesData)
            {
                OpcTagValuesData other = obj as OpcTagValuesData;
                // String Equals is ordinal and case-sensitive, so "ON" and "on" count as different
                // manual values.
                return (this.IsManual == other.IsManual)
                    && (this.ManualValue.Equals(other.ManualValue));
            }
            return false;
        }

        /// <summary>
        /// GetHashCode method.
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            // A null IsManual hashes as 0, the same as false.
            return this.IsManual.GetHashCode() ^ this.ManualValue.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>copy of this instance</returns>
        public override object Clone()
        {
            OpcTagValuesData copy = new OpcTagValuesData();
            copy.Init(this.IsManual, this.ManualValue);
            return copy;
        }

        #endregion
    }
}
