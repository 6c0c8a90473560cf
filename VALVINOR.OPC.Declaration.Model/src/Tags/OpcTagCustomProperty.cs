using System;

namespace VALVINOR.OPC.Declaration.Model.Tags
{
    /// <summary>
    /// Class for custom properties of an tag
    /// </summary>
    [global::System.Serializable]
    public class OpcTagCustomProperty : OpcObject, ICloneable
    {
        #region Constants
        /// <summary>
        /// These names match the public property names below, except CurrValue, which has no
        /// constant.
        /// </summary>
        public const string Name_PropertyName = "Name";
        public const string DataType_PropertyName = "DataType";
        public const string DefaultValue_PropertyName = "DefaultValue";
        public const string Value_PropertyName = "Value";
        public const string Global_PropertyName = "Global";
        public const string Description_PropertyName = "Description";
        #endregion

        #region Statics
        /// <summary>
        /// default value for it's name.
        /// </summary>
        public static readonly string NAME_DEFAULT;
        /// <summary>
        /// default value for it's data type.
        /// </summary>
        public static readonly OpcTag.OpcTagDataTypes DATA_TYPE_DEFAULT;
        /// <summary>
        /// default value if it's global status.
        /// </summary>
        public static readonly bool GLOBAL_DEFAULT;
        /// <summary>
        /// default value for it's description.
        /// </summary>
        public static readonly string DESCRIPTION_DEFAULT;
        /// <summary>
        /// default value for it's default value.
        /// </summary>
        public static readonly string DEFAULT_VALUE_DEFAULT;
        /// <summary>
        /// default value for it's current value.
        /// </summary>
        public static readonly string CURRENT_VALUE_DEFAULT;
        #endregion

        #region Members
        private string name;
        private string description;
        private OpcTag.OpcTagDataTypes? dataType;
        private bool global;
        private string defaultValue;
        private string currValue;
        #endregion

        #region StaticConstructor
        /// <summary>
        /// Static class constructor.
        /// </summary>
        static OpcTagCustomProperty()
        {
            // The default name comes from the assembly resources, so it can change with the
            // resource file or the UI culture; it is not a fixed literal.
            NAME_DEFAULT = VALVINOR.OPC.Declaration.Properties.Resources.CustomProperty_Name_Default;
            DATA_TYPE_DEFAULT = OpcTag.OpcTagDataTypes.INT16;
            DESCRIPTION_DEFAULT = "";
            GLOBAL_DEFAULT = false;
            DEFAULT_VALUE_DEFAULT = "";
            CURRENT_VALUE_DEFAULT = "";
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The base constructor.
        /// </summary>
        public OpcTagCustomProperty()
            : base(OpcTypes.CUSTOM_PROPERTY)
        {
            // Init also copies the default value into the current value, so the next line only
            // writes the same empty string again.
            this.Init(NAME_DEFAULT, DESCRIPTION_DEFAULT, DATA_TYPE_DEFAULT, DEFAULT_VALUE_DEFAULT, GLOBAL_DEFAULT);
            this.currValue = CURRENT_VALUE_DEFAULT;
        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        /// <param name="aName">name</param>
        /// <param name="aDescription">description</param>
        /// <param name="aDataType">data type</param>
        /// <param name="aDefaultValue">default value</param>
        /// <param name="aGlobal">global status</param>
        public OpcTagCustomProperty(string aName, string aDescription, OpcTag.OpcTagDataTypes aDataType, string aDefaultValue, bool aGlobal)
            : this()
        {
            this.Init(aName, aDescription, aDataType, aDefaultValue, aGlobal);
            // This replaces the current value that Init has just copied from aDefaultValue, so a
            // property built this way always starts with an empty current value, not with its
            // default value.
            this.currValue = CURRENT_VALUE_DEFAULT;
        }

        /// <summary>
        /// Initializes this class.
        /// </summary>
        /// <param name="aName">name</param>
        /// <param name="aDescription">description</param>
        /// <param name="aDataType">data type</param>
        /// <param name="aDefaultValue">default value</param>
        /// <param name="aGlobal">global status</param>
        public void Init(string aName, string aDescription, OpcTag.OpcTagDataTypes aDataType, string aDefaultValue, bool aGlobal)
        {
            Name = aName;
            Description = aDescription;
            DataType = aDataType;
            DefaultValue = aDefaultValue;
            // The current value starts as a copy of the default value. The string reference is
            // shared, which is harmless because strings are immutable.
            CurrValue = DefaultValue;
            Global = aGlobal;

            // Setting values from the given
            this.OpcType = OpcTypes.CUSTOM_PROPERTY;
        }

        /// <summary>
        /// Initializes this class.
        /// </summary>
        /// <param name="aName">name</param>
        /// <param name="aDescription">description</param>
        /// <param name="aDataType">data type</param>
        /// <param name="aDefaultValue">default value</param>
        /// <param name="aCurrValue">current value</param>
        /// <param name="aGlobal">global status</param>
        public void Init(string aName, string aDescription, OpcTag.OpcTagDataTypes aDataType, string aDefaultValue, string aCurrValue, bool aGlobal)
        {
            Name = aName;
            Description = aDescription;
            DataType = aDataType;
            DefaultValue = aDefaultValue;
            // Unlike the five-argument overload, the current value is kept apart from the default
            // value here; Clone relies on this to carry the current value across.
            CurrValue = aCurrValue;
            Global = aGlobal;

            // Setting values from the given
            this.OpcType = OpcTypes.CUSTOM_PROPERTY;
        }


        /// <summary>
        /// Initializes this instance with the default values.
        /// </summary>
        public void SetDefaultValues()
        {
            Name = NAME_DEFAULT;
            Description = DESCRIPTION_DEFAULT;
            // This is the same value as DATA_TYPE_DEFAULT but written as a literal, so changing
            // only the static default would make this method and the constructors disagree.
            DataType = OpcTag.OpcTagDataTypes.INT16;
            DefaultValue = DEFAULT_VALUE_DEFAULT;
            CurrValue = CURRENT_VALUE_DEFAULT;
            // Unlike Init, this does not reset OpcType and touches only the six data fields.
            Global = GLOBAL_DEFAULT;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Returns or sets the name of this custom property.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Returns or sets if this property is global.
        /// </summary>
        public bool Global
        {
            get { return global; }
            set { this.global = value; }
        }

        /// <summary>
        /// Returns or sets the description of this custom property.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Returns or sets the data type.
        /// </summary>
        public OpcTag.OpcTagDataTypes? DataType
        {
            // DataType is nullable even though every constructor and Init assigns a value; it is
            // null only if set explicitly.
            get { return dataType; }
            set { this.dataType = value; }
        }

        /// <summary>
        /// Returns or sets the default value of this custom property.
        /// </summary>
        public string DefaultValue
        {
            get { return defaultValue; }
            set { this.defaultValue = value; }
        }

        /// <summary>
        /// Returns or sets the current value of this custom property.
        /// </summary>
        public string CurrValue
        {
            get { return currValue; }
            set { this.currValue = value; }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Makes a copy of this object.
        /// </summary>
        /// <returns>copy of this object</returns>
        public override object Clone()
        {
            OpcTagCustomProperty copy = new OpcTagCustomProperty();
            // The cast to the non-nullable data type throws InvalidOperationException if DataType
            // has been set to null. The six-argument Init is used so that CurrValue is copied and
            // not reset to DefaultValue.
            copy.Init(this.Name, this.Description, (OpcTag.OpcTagDataTypes)this.DataType, this.DefaultValue, this.CurrValue, this.Global);

            return copy;
        }
        #endregion
    }
}
