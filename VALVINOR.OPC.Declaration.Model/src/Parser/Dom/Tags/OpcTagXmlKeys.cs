/*
 * Holds the fixed XML names used to read and write OPC tag declarations: the tag list and each
 * tag's own values, such as type, name, address and source, plus groups of keys for format,
 * access, values, alarm and custom properties. The class holds only constants, so no state is
 * shared and no call order is needed.
 */
using System;

namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags
{
	/// <summary>
	/// Every member is a public const string, so its value is copied into the code that uses it
	/// when that code is compiled; after a value changes here, the assemblies that use it must be
	/// rebuilt.
	/// </summary>
	public class OpcTagXmlKeys
    {
		public const string XML_OPC_TAGS = "Tags";
		public const string XML_OPC_TAG = "Tag";
        /// <summary>
        /// The constant's name says monitored, but the XML text is "Supervised"; only the string
        /// value decides what is read or written.
        /// </summary>
        public const string XML_OPC_MONITORED = "Supervised";
        public const string XML_OPC_MONITORED_SOURCE = "Source";

		/// <summary>
		/// "Type" is also the value of the alarm type key and the custom property datatype key, so
		/// the same name is read differently depending on which item encloses it.
		/// </summary>
		public const string XML_OPC_TAG_DATATYPE				= "Type";
		public const string XML_OPC_TAG_DATATYPE_LENGTH			= "Length";
		/// <summary>
		/// "Name" is shared in the same way with the alarm name and custom property name keys.
		/// </summary>
		public const string XML_OPC_TAG_NAME					= "Name";
		/// <summary>
		/// "Description" is also the custom property description key.
		/// </summary>
		public const string XML_OPC_TAG_DESCRIPTION				= "Description";
		public const string XML_OPC_TAG_ADDRESS					= "TagAddress";
		public const string XML_OPC_TAG_DEPLOYED				= "Deployed";
        public const string XML_OPC_TAG_SOURCE_VAR_NAME         = "VarName";
        public const string XML_OPC_TAG_IS_MONITORED            = "IsMonitored";
		public const string XML_OPC_AUTO_SINGULARIZE			= "AutoSingularize";
		public const string XML_OPC_TAG_SOURCE_VARIABLE			= "SourceVariable";
		public const string XML_OPC_TAG_SOURCE_PROGRAM			= "SourceProgram";
		public const string XML_OPC_TAG_SOURCE_DATATYPE			= "SourceDatatype";
		public const string XML_OPC_TAG_SOURCE_DERIVATION_BASE_DATATYPE	= "SourceDerivationBaseDatatype";
		
		public const string XML_OPC_TAG_FORMAT_DATA				= "Format";
		public const string XML_OPC_TAG_FORMAT_ISVECTOR			= "IsVector";
		public const string XML_OPC_TAG_FORMAT_ELEMENT_COUNT	= "Elements";
		public const string XML_OPC_TAG_FORMAT_IS_ARRAY_ELEMENT	= "IsArrayElement";
		public const string XML_OPC_TAG_FORMAT_ELEMENT_INDEX	= "Index";
		public const string XML_OPC_TAG_FORMAT_LOWER_BOUND		= "LowerBound";
		public const string XML_OPC_TAG_FORMAT_UPPER_BOUND		= "UpperBound";

		public const string XML_OPC_TAG_ACCESS_DATA				= "Access";
		public const string XML_OPC_TAG_ACCESS_READ				= "Read";
		public const string XML_OPC_TAG_ACCESS_ISPROTECTED		= "IsProtected";
		public const string XML_OPC_TAG_ACCESS_WRITE			= "Write";

		public const string XML_OPC_TAG_VALUES_DATA				= "Values";
        public const string XML_OPC_TAG_VALUES_IS_MANUAL        = "Manual";
        public const string XML_OPC_TAG_VALUES_MANUAL_VALUE     = "ManualValue";
		public const string XML_OPC_TAG_VALUES_HISTERESIS		= "Hysteresis";

		public const string XML_OPC_TAG_ALARM_DATA				= "Alarm";
		public const string XML_OPC_TAG_ALARM_NAME				= "Name";
		public const string XML_OPC_TAG_ALARM_PATH				= "Path";
        public const string XML_OPC_TAG_ALARM_PREFIX            = "Prefix";
		public const string XML_OPC_TAG_ALARM_TYPE				= "Type";

		public const string XML_OPC_CUSTOM_PROPERTIES			= "CustomProperties";
		public const string XML_OPC_CUSTOM_PROPERTY				= "CustomProperty";
		public const string XML_OPC_CUSTOM_PROPERTY_NAME		= "Name";
		public const string XML_OPC_CUSTOM_PROPERTY_DATATYPE	= "Type";
		public const string XML_OPC_CUSTOM_PROPERTY_DEFAULTVALUE= "DefaultValue";
		public const string XML_OPC_CUSTOM_PROPERTY_GLOBAL		= "Global";
		public const string XML_OPC_CUSTOM_PROPERTY_DESCRIPTION	= "Description";
		public const string XML_OPC_CUSTOM_PROPERTY_VALUE		= "Value";

    }
}
