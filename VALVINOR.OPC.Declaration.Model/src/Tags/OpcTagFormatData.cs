using System;
using System.Text;
using System.Xml.Serialization;

namespace VALVINOR.OPC.Declaration.Model.Tags
{
    /// <summary>
    /// Class for formatting data of a tag.
    /// </summary>
    [global::System.Serializable, XmlType("Format")]
    public class OpcTagFormatData : OpcObject, System.ICloneable
    {
        /// <summary>
        /// Name for the is vector property.
        /// </summary>
        public const string IsVector_propertyName = "IsVector";

        /// <summary>
        /// Name for the is array element property.
        /// </summary>
        public const string IsArrayElement_propertyName = "IsArrayElement";

        /// <summary>
        /// Name for the index property.
        /// </summary>
        public const string Index_propertyName = "Index";

        /// <summary>
        /// Name for the element count property.
        /// </summary>
        public const string ElementCount_propertyName = "ElementCount";
        #region StaticMembers
        /// <summary>
        /// Default value for the isVector member.
        /// </summary>
        public static readonly bool IS_VECTOR_DEFAULT;
        /// <summary>
        /// Default value for the isArrayElement member.
        /// </summary>
        public static readonly bool IS_ARRAY_ELEMENT_DEFAULT;
        /// <summary>
        /// Default value for the index member.
        /// </summary>
        public static readonly int INDEX_DEFAULT;
        /// <summary>
        /// Default value for the elementCount member.
        /// </summary>
        public static readonly int ELEMENT_COUNT_DEFAULT;
        /// <summary>
        /// Default value for the lowerBound member.
        /// </summary>
        public static readonly int LOWER_BOUND_DEFAULT;
        /// <summary>
        /// Default value for the upperBound member.
        /// </summary>
        public static readonly int UPPER_BOUND_DEFAULT;
        #endregion
        #region Members
        private System.Nullable<bool> isVector;
        private System.Nullable<bool> isArrayElement;
        private System.Nullable<int> index;
        private System.Nullable<int> elementCount;

        private int lowerBound;
        private int upperBound;
        #endregion

        #region StaticConstructor
        /// <summary>
        /// Static class constructor.
        /// </summary>
        static OpcTagFormatData()
        {
            // INDEX_DEFAULT is never assigned here, so it keeps the int default of 0.
            IS_VECTOR_DEFAULT = false;
            IS_ARRAY_ELEMENT_DEFAULT = false;
            // ELEMENT_COUNT_DEFAULT is 1 because a tag that is not a vector counts as a single
            // element, which matches what the IsVector setter forces.
            ELEMENT_COUNT_DEFAULT = 1;
            LOWER_BOUND_DEFAULT = 0;
            UPPER_BOUND_DEFAULT = 0;
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Base creator of the class.
        /// </summary>
        public OpcTagFormatData()
            : base(OpcTypes.TAG_FORMAT_DATA)
        {
            SetDataDefault();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Sets the default values of this class.
        /// </summary>
        public void SetDataDefault()
        {
            // Goes through the IsVector setter, so with the false default it also sets
            // ElementCount to 1 before the next lines run.
            IsVector = new Nullable<bool>(IS_VECTOR_DEFAULT);
            IsArrayElement = new Nullable<bool>(IS_ARRAY_ELEMENT_DEFAULT);
            Index = new Nullable<int>(INDEX_DEFAULT);
            // Written to the field directly, so the property setter is skipped; the value ends up
            // 1 either way.
            elementCount = new Nullable<int>(ELEMENT_COUNT_DEFAULT);
            lowerBound = LOWER_BOUND_DEFAULT;
            upperBound = UPPER_BOUND_DEFAULT;
        }

        /// <summary>
        /// Initializes this class.
        /// </summary>
        /// <param name="anIsVector">is the tag a vector?</param>
        /// <param name="anIsArrayElement">is the tag an array element?</param>
        /// <param name="anIndex">its index of the array element</param>
        /// <param name="anElementCount">number of array elements</param>
        /// <param name="anLowerBound">lower bound of an array element</param>
        /// <param name="anUpperBound">upper bound of an array element</param>
        public void Init(bool? anIsVector, bool? anIsArrayElement, int? anIndex,
            int? anElementCount, int anLowerBound, int anUpperBound)
        {
            // IsVector is set before ElementCount, so a given element count always wins over the 1
            // forced when IsVector is false. Swapping the two lines would make Clone lose a copied
            // count whenever IsVector is false.
            this.IsVector = anIsVector;
            this.IsArrayElement = anIsArrayElement;
            this.Index = anIndex;
            this.ElementCount = anElementCount;
            // Bounds take no part in Equals, GetHashCode or ToString, but they are still copied
            // here so that Clone keeps them.
            this.LowerBound = anLowerBound;
            this.UpperBound = anUpperBound;

            // Setting values from the given
            this.OpcType = OpcTypes.TAG_FORMAT_DATA;
        }


        #endregion

        #region Properties
        /// <summary>
        /// Returns or sets if the tag is a vector.
        /// </summary>
        public bool? IsVector
        {
            get { return isVector; }
            set
            {
                // For null, !value is null and null == true is false, so only an explicit false
                // resets ElementCount; true and null leave it as it is.
                this.isVector = value;
                //ist it a vector if it is not a vector, then it is not an array.
                if (!value == true)
                {
                    // Setting IsVector to false overwrites any ElementCount set earlier, so
                    // callers must set IsVector first and the count after it.
                    this.ElementCount = 1;
                }

            }
        }

        /// <summary>
        /// Returns or sets if this tag is an element of an array
        /// </summary>
        public bool? IsArrayElement
        {
            get { return isArrayElement; }
            set { this.isArrayElement = value; }
        }

        /// <summary>
        /// Returns or sets the index of this tag in an array	
        /// </summary>
        public int? Index
        {
            get { return index; }
            set { this.index = value; }
        }

        /// <summary>
        /// Returns or sets then number of elements of an array.
        /// If this is no array it is 1.
        /// </summary>
        public int? ElementCount
        {
            get { return elementCount; }
            set { this.elementCount = value; }
        }

        /// <summary>
        /// Returns or sets the lower bounds of an array.
        /// If it is no array the lower bound is 0.
        /// </summary>
        public int LowerBound
        {
            get { return lowerBound; }
            set { this.lowerBound = value; }
        }

        /// <summary>
        /// Returns or sets the upper bounds of an array.
        /// If it is no array the upper bound is 0.
        /// </summary>
        public int UpperBound
        {
            get { return upperBound; }
            set { this.upperBound = value; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        /// <returns>represetation string</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("; is vector: ");
            // A null nullable appends nothing, so an unset flag prints as an empty spot after the
            // label.
            sb.Append(this.IsVector);

            sb.Append("; is array element: ");
            sb.Append(this.IsArrayElement);

            sb.Append("; index: ");
            sb.Append(this.Index);

            sb.Append("; ElementCount: ");
            // ToString on a null int? returns an empty string and does not throw.
            sb.Append(this.ElementCount.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Equals method.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>true if it is the same object.</returns>
        public override bool Equals(object obj)
        {
            if (obj is OpcTagFormatData)
            {
                OpcTagFormatData other = obj as OpcTagFormatData;
                // Nullable comparison treats two nulls as equal and null against a value as
                // unequal. LowerBound and UpperBound are left out, so formats that differ only in
                // bounds compare equal.
                return this.IsVector == other.IsVector
                    && this.IsArrayElement == other.IsArrayElement
                    && this.Index == other.Index
                    && this.ElementCount == other.ElementCount;
            }
            return false;
        }

        /// <summary>
        /// GetHashCode method.
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            // GetHashCode on a null nullable returns 0. XOR keeps the hash in line with Equals
            // because both use the same four fields and ignore the bounds.
            return this.IsVector.GetHashCode()
                ^ this.IsArrayElement.GetHashCode()
                ^ this.Index.GetHashCode()
                ^ this.ElementCount.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public override object Clone()
        {
            OpcTagFormatData copy = new OpcTagFormatData();

            // The fields are passed in rather than the properties so the copy gets the stored
            // values; Init then runs them through the setters in the order that keeps ElementCount
            // intact.
            copy.Init(
                this.isVector,
                this.isArrayElement,
                this.index,
                this.elementCount,
                this.lowerBound,
                this.upperBound
            );

            return copy;
        }
        #endregion

    }
}
