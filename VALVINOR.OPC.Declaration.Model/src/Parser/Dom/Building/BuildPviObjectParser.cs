/*
 * Writes a tag's mapping settings as child XML elements beneath a given node. AddPviData appends a
 * PVI element with Name, AccessType and, depending on the PVI type, Type, ObjectDescriptor and
 * LinkDescriptor attributes. AddPvData appends a PV element with Name, Task, DataType, BitNumber
 * and, for string tags, Length. Both methods append the new element first and then set attributes
 * on the appended node. The descriptor helpers pass the tag to the tag object's Pvi, which builds
 * the strings.
 */
namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Building
{
    using System.Xml;
    using VALVINOR.OPC.Declaration.Model.Mapping;
    using VALVINOR.OPC.Declaration.Model.Parser.Dom.Mapping;
    using VALVINOR.OPC.Declaration.Model.Tags;

    /// <summary>
    /// Builds all Pvi (and therefore Pv) object parsers
    /// </summary>
    internal class BuildPviObjectParser
    {
        /// <summary>
        /// Adds data to the pvi element
        /// </summary>
        /// <param name="opcTagObject"></param>
        /// <param name="tag"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="xTagTitleNode"></param>
        public static void AddPviData(OpcTagObject opcTagObject, OpcTag tag, XmlDocument xmlDoc, XmlNode xTagTitleNode)
        {
            // The element is created from xmlDoc, so xTagTitleNode must belong to the same
            // document, because XmlNode.AppendChild rejects nodes from another document.
            XmlElement xElementTagTitle = xmlDoc.CreateElement("PVI");
            XmlNode xNodeTagTitle = xTagTitleNode.AppendChild(xElementTagTitle);

            string pviName = opcTagObject.Pvi.PviPath;
            (xNodeTagTitle as XmlElement).SetAttribute("Name", pviName);

            PviProcessObject.PviTypes? pviType;
            // Type is written only when a PVI type is set and its save string is neither null nor
            // empty.
            if (opcTagObject.Pvi.PviType.HasValue)
            {
                pviType = opcTagObject.Pvi.PviType;
                string pviTypeString = PviProcessObjectDomParser.GetPviTypeToSave(pviType);
                if (pviTypeString != null && !pviTypeString.Equals(""))
                {
                    (xNodeTagTitle as XmlElement).SetAttribute("Type", pviTypeString);
                }
            }

            // ObjectDescriptor is omitted when the Pvi returns null for this tag.
            if (GetPviObjectDescriptor(opcTagObject, tag) != null)
            {
                (xNodeTagTitle as XmlElement).SetAttribute("ObjectDescriptor", GetPviObjectDescriptor(opcTagObject, tag));
            }
            
            if (opcTagObject.Pvi.PviType.HasValue)
            {
                (xNodeTagTitle as XmlElement).SetAttribute("LinkDescriptor", GetPviObjectLinkDescriptor(opcTagObject, tag));
            }

            // AccessType is always written.
            string accessType = opcTagObject.Pvi.GetAccessTypeAsString();
            (xNodeTagTitle as XmlElement).SetAttribute("AccessType", accessType);
        }


        /// <summary>
        /// Adds data to the pv element
        /// </summary>
        /// <param name="opcTagObject"></param>
        /// <param name="tag"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="xTagTitleNode"></param>
        public static void AddPvData(OpcTagObject opcTagObject, OpcTag tag, XmlDocument xmlDoc, XmlNode xTagTitleNode)
        {
            XmlElement xElementTagTitle = xmlDoc.CreateElement("PV");
            XmlNode xNodeTagTitle = xTagTitleNode.AppendChild(xElementTagTitle);

            string pvName = opcTagObject.Pv.Name;
            (xNodeTagTitle as XmlElement).SetAttribute("Name", pvName);

            string pvTask = opcTagObject.Pv.Task;
            (xNodeTagTitle as XmlElement).SetAttribute("Task", pvTask);

            string pvDataType = opcTagObject.Pv.GetPvDataTypeAsString();
            // The display table has no WSTRING entry, so that base type name is written directly
            // instead of the PV's save-format type name.
            if (tag.SourceDerivationBaseDatatype == "WSTRING")
            {
                (xNodeTagTitle as XmlElement).SetAttribute("DataType", "WSTRING");
            }
            else
            {
                (xNodeTagTitle as XmlElement).SetAttribute("DataType", pvDataType);
            }

            string pvLength;
            // Length is written only for STRING tags and comes from the tag, not from the PV.
            if (tag.DataType == OpcTag.OpcTagDataTypes.STRING)
            {
                pvLength = tag.LengthDataType.ToString();
                (xNodeTagTitle as XmlElement).SetAttribute("Length", pvLength);
            }
         
            string pvBitNumber = string.Empty;
            // Boolean, string, data and struct PVs, and vector tags, are always saved with "none".
            // A null PV type matches none of these, so it falls through to the stored bit.
            if ((opcTagObject.Pv.DataType == PvObject.PvDataTypes.vt_boolean)
                || (opcTagObject.Pv.DataType == PvObject.PvDataTypes.vt_string)
                || (opcTagObject.Pv.DataType == PvObject.PvDataTypes.vt_data)
                || (opcTagObject.Pv.DataType == PvObject.PvDataTypes.vt_struct)
                || tag.TagFormatData.IsVector == true)
            {
                pvBitNumber = PvObject.BIT_NUMBER_DEFAULT_STRING;
            }
            else
            {
                // The stored value is already "none" when the bit is unset.
                pvBitNumber = opcTagObject.Pv.BitNumber;
            }
            (xNodeTagTitle as XmlElement).SetAttribute("BitNumber", pvBitNumber);
        }

       

        /// <summary>
        /// Checks if the string contains only allowed name characters.
        ///  E.g. no whitespaces, no special characters
        /// </summary>
        /// <param name="strParam"></param>
        /// <returns></returns>
        private static bool HasParameterOnlyGoodCharacter(string strParam)
        {
            // Same ASCII check as in PvObject, but without a null or empty guard. An empty string
            // skips the loop and returns true.
            bool allowedAsciiRange = true;
            foreach (char c in strParam)
            {
                if (!char.IsLetterOrDigit(c) && c != '[' && c != ']' && c != '*' && c != '+' && c != '-' && c != ',' && c != '.' && c != ';' && c != '_' && c <= 0x7F) /* c contains notallowed character */
                {
                    allowedAsciiRange = false;
                    break;
                }
            }
            return allowedAsciiRange;
        }

        /// <summary>
        /// Delimiter between the parts of a PVI name.
        /// </summary>
        public const string PviDelimiter = "/";


        /// <summary>
        /// Generate Pvi Object Descriptor
        /// </summary>
        /// <param name="opcTagObject"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static string GetPviObjectDescriptor(OpcTagObject opcTagObject, OpcTag tag)
        {
            // Delegates to the tag object's Pvi, which builds the descriptor from the given tag.
            return opcTagObject.Pvi.GetObjectDescriptor(tag);
        }
        
        /// <summary>
        /// Generate Pvi Link Descriptor
        /// </summary>
        /// <param name="opcTagObject"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static string GetPviObjectLinkDescriptor(OpcTagObject opcTagObject, OpcTag tag)
        {
            // Delegates to the tag object's Pvi for the link descriptor of the given tag.
            return opcTagObject.Pvi.GetLinkDescriptor(tag);
        }
    }
}
