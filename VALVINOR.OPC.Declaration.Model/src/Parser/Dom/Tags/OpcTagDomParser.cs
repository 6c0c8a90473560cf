/*
 * Writes OPC tags to a Tags XML file and reads individual tag and alarm attributes back. Each tag
 * becomes a full Tag element: its own attributes plus Format, access, Values, Alarm and compact
 * custom property children, each written by its own parser. A monitored tag's child tags follow as
 * Supervised elements holding only values that differ from defaults. Every helper returns how many
 * optional values it wrote, and the sum decides whether a Supervised element is kept. The static
 * name table here also serves the custom property parser.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Xml.XPath;
using MIVEZA.Files;
using VALVINOR.OPC.Declaration.Model.Tags;


namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags
{
    #region VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags.OpcTagDomParser
    public class OpcTagDomParser
    {
        #region Attributes

        /// <summary>
        /// The tag this instance serializes or fills; one parser is created per tag.
        /// </summary>
        private OpcTag opcTag;

        // Data Types
        private static Dictionary<OpcTag.OpcTagDataTypes, String> dictDataTypes;

        #endregion

        #region Constructor
        /// <summary>
        /// Fills the enum-to-name table once before any static member runs. GetDataTypeToSave
        /// indexes it directly, so saving a data type missing from this table throws
        /// KeyNotFoundException.
        /// </summary>
        static OpcTagDomParser()
        {
            dictDataTypes = new Dictionary<OpcTag.OpcTagDataTypes, String>();
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.BOOLEAN, "BOOLEAN");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.INT8, "INT8");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.INT16, "INT16");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.INT32, "INT32");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.UINT8, "UINT8");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.UINT16, "UINT16");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.UINT32, "UINT32");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.DATE, "DATE");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.FLOAT32, "FLOAT32");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.FLOAT64, "FLOAT64");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.STRING, "STRING");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.DATA, "DATA");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.STRUCT, "STRUCT");
            dictDataTypes.Add(OpcTag.OpcTagDataTypes.NO_DATATYPE, "NO_DATATYPE");
        }

        public OpcTagDomParser(OpcTag tag)
        {
            this.opcTag = tag;
        }

        #endregion

        #region Methods


        /// <summary>
        /// Linear search by value with case-sensitive Equals: "UINT16" returns UINT16, while
        /// "uint16", an unknown name or null returns NO_DATATYPE.
        /// </summary>
        public static OpcTag.OpcTagDataTypes GetDataTypeToLoad(String strValue)
        {
            foreach (OpcTag.OpcTagDataTypes key in OpcTagDomParser.dictDataTypes.Keys)
            {
                if (dictDataTypes[key].Equals(strValue))
                {
                    return key;
                }
            }
            return OpcTag.OpcTagDataTypes.NO_DATATYPE;
        }

        public static String GetDataTypeToSave(OpcTag.OpcTagDataTypes opcDataType)
        {
            return OpcTagDomParser.dictDataTypes[opcDataType];
        }

        #region Save/Load XML file data methods
        // ////////////////////////// SAVE/LOAD XML FILES METHODS //////////////////////////
        public static bool SaveToXmlFile(List<OpcTag> tags, String path)
        {
            // Builds a document with a Tags root and saves it, re-encrypting with the existing
            // password when the target is already encrypted. Returns false only for an
            // XmlException; other exceptions, such as IO failures, reach the caller.
            XmlDocument xmlDoc = new XmlDocument();
            String version = "1.0";
            String encoding = "utf-8";

            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration(version, encoding, null); // standalone ["yes" | "no"]
            xmlDoc.AppendChild(xmldecl);
            XmlElement rootNode = xmlDoc.CreateElement("Tags");
            xmlDoc.AppendChild(rootNode);

            OpcTagDomParser tagParser = null;

            // Source Tagos
            XmlElement tagNode, tagSuperivsedNode;

            foreach (OpcTag tag in tags)
            {
                tagParser = new OpcTagDomParser(tag);
                // With isMonitored false the element is always returned, so tagNode is non-null
                // when it becomes the parent of supervised children below. AddToXmlDocument does
                // not attach the element itself; the caller appends it.
                tagNode = tagParser.AddToXmlDocument(xmlDoc, rootNode, false);
                if (tagNode != null)
                {
                    rootNode.AppendChild(tagNode);
                }
                // Children are written only for monitored tags, and a child that comes back null
                // is skipped. For example, a non-STRING child with no name change, empty
                // description, default format and values, no access data counted, no alarm and no
                // custom properties yields no Supervised element.
                if (tag.IsMonitored && tag.ChildTags.Count > 0)
                {
                    foreach (OpcTag supervisedTag in tag.ChildTags)
                    {
                        tagParser = new OpcTagDomParser(supervisedTag);
                        tagSuperivsedNode = tagParser.AddToXmlDocument(xmlDoc, tagNode, true);
                        if (tagSuperivsedNode != null)
                        {
                            tagNode.AppendChild(tagSuperivsedNode);
                        }
                    }
                }
            }

            bool saved;
            try
            {
                if (Encryptor.IsEncrypted(path))
                {
                    String pswd = Encryptor.GetFilePassword(path);
                    xmlDoc.Save(path);
                    Encryptor.Encrypt(path, pswd);
                }
                else
                {
                    xmlDoc.Save(path);
                }
                saved = true;
            }
            catch (XmlException exc)
            {
                exc.ToString();
                saved = false;
            }
            return saved;
        }

        /// <summary>
        /// Fills the element in a fixed order: pure attributes, Format, access, Values, Alarm, then
        /// custom properties in compact form (name and current value). Full tags are always
        /// returned; a Supervised element is returned only when the summed optional-value count is
        /// above zero, otherwise null.
        /// </summary>
        private XmlElement AddToXmlDocument(XmlDocument xmlDoc, XmlElement tagsTitleNode, Boolean isMonitored)
        {
            XmlElement tagTitleNode;
            if (!isMonitored)
            {
                tagTitleNode = xmlDoc.CreateElement("Tag");
            }
            else
            {
                tagTitleNode = xmlDoc.CreateElement("Supervised");
            }

            // Add the pure tags default attributes
            int numOptionalValues = this.AddPureTagData(xmlDoc, tagTitleNode, isMonitored);

            // Add the format data noded (if needed)
            OpcTagFormatData format = this.opcTag.TagFormatData;
            OpcTagFormatDataDomParser formatParser = new OpcTagFormatDataDomParser(format);
            numOptionalValues += formatParser.AddTagFormatData(xmlDoc, tagTitleNode, isMonitored);

            // Add the access data noded (if needed)
            OpcTagAccessData access = this.opcTag.TagAccessData;
            OpcTagAccessDataDomParser accessParser = new OpcTagAccessDataDomParser(access);
            numOptionalValues += accessParser.AddTagAccessData(xmlDoc, tagTitleNode, isMonitored);

            // Add the values data noded (if needed)
            OpcTagValuesData values = this.opcTag.TagValuesData;
            OpcTagValuesDataDomParser valuesParser = new OpcTagValuesDataDomParser(values);
            numOptionalValues += valuesParser.AddTagValuesData(xmlDoc, tagTitleNode, isMonitored);

            // Add alarm data (if any)
            numOptionalValues += this.AddAlarmData(xmlDoc, tagTitleNode);

            // Add custom properties data (if any)
            numOptionalValues += OpcTagCustomPropertyDomParser.AddToXmlDocument(this.opcTag.CustomProperties, tagTitleNode, xmlDoc, true);

            // If the tag has any attribute, they are added to the TagsTitleNode
            // In this case, tags may become a 'supervised tag' so, if the attribute has final values,
            // it is stored
            if (!isMonitored || (isMonitored && numOptionalValues > 0))
            {
                return tagTitleNode;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Full tags count as zero optional values because they are kept regardless. Length is
        /// written only for non-standard data types, and IsMonitored and AutoSingularize only when
        /// the tag can be monitored; booleans appear as True or False.
        /// </summary>
        private int AddPureTagData(XmlDocument xmlDoc, XmlElement tagTitleNode, Boolean isMonitored)
        {
            if (!isMonitored)
            {
                tagTitleNode.SetAttribute("Type", OpcTagDomParser.GetDataTypeToSave(this.opcTag.DataType));
                if (!this.opcTag.HasStandardDataType)
                {
                    tagTitleNode.SetAttribute("Length", this.opcTag.LengthDataType.ToString());
                }
                tagTitleNode.SetAttribute("Name", opcTag.Name);
                tagTitleNode.SetAttribute("Description", opcTag.Description);
                if (opcTag.CanBeMonitored)
                {
                    tagTitleNode.SetAttribute("IsMonitored", opcTag.IsMonitored.ToString());
                    tagTitleNode.SetAttribute("AutoSingularize", opcTag.AutoSingularize.ToString());
                }
                tagTitleNode.SetAttribute("SourceVariable", opcTag.SourceVariable);
                tagTitleNode.SetAttribute("SourceProgram", opcTag.SourceProgram);
                tagTitleNode.SetAttribute("SourceDatatype", opcTag.SourceDatatype);
                tagTitleNode.SetAttribute("SourceDerivationBaseDatatype", opcTag.SourceDerivationBaseDatatype);
                return 0;
            }
            else
            {
                // Supervised tags write Source instead of the full source attributes and count
                // each optional attribute: Length only for STRING, Name only when the tag reports
                // its monitored name changed, Description only when non-empty. A STRING child with
                // a description and an unchanged name returns 2.
                int numOptionalValues = 0;

                // Source path is needed
                tagTitleNode.SetAttribute("Source", opcTag.SourceVariable);

                // Length is written for string tags
                if (this.opcTag.DataType == OpcTag.OpcTagDataTypes.STRING)
                {
                    tagTitleNode.SetAttribute("Length", this.opcTag.LengthDataType.ToString());
                    numOptionalValues++;
                }

                // Name is compared with the auto created monitored name
                if (this.opcTag.MonitoredNameChanged)
                {
                    tagTitleNode.SetAttribute("Name", this.opcTag.Name);
                    numOptionalValues++;
                }

                // Description is written when it is not empty
                if (!String.IsNullOrEmpty(this.opcTag.Description))
                {
                    tagTitleNode.SetAttribute("Description", this.opcTag.Description);
                    numOptionalValues++;
                }

                // Return the numOptionalValues to check if the source tag needs a supervised tag data value.
                return numOptionalValues;
            }
        }

        /// <summary>
        /// Returns 1 when an Alarm child is written, which alone is enough to keep a supervised
        /// tag.
        /// </summary>
        private int AddAlarmData(XmlDocument xmlDoc, XmlElement tagTitleNode)
        {
            if (opcTag.AlarmName != null && !opcTag.AlarmName.Equals(""))
            {
                XmlElement alarmNode = xmlDoc.CreateElement("Alarm");
                XmlNode parentAlarmNode = tagTitleNode.AppendChild(alarmNode);

                (parentAlarmNode as XmlElement).SetAttribute("Name", opcTag.AlarmName);
                (parentAlarmNode as XmlElement).SetAttribute("Prefix", opcTag.AlarmMessagePrefix);
                return 1;
            }
            else
            {
                return 0;
            }
        }

        // ////////////////////////// SAVE/LOAD XML FILES METHODS //////////////////////////
        // ////////////////////////// FILL DATA METHODS //////////////////////////
        private void FillRootTagValues(XmlNode xmlElementNode)
        {
            // Tag Attributes
            String key = "";
            // Reads Type, Length, Name and Description from a tag element and ignores other
            // attributes. Length is applied only when the data type already on the tag is
            // non-standard, so it depends on Type coming earlier in attribute order, as
            // AddPureTagData writes it. Non-numeric Length makes Convert.ToInt32 throw
            // FormatException.
            String value = "";
            foreach (XmlNode node in xmlElementNode.Attributes)
            {
                key = (node as XmlAttribute).Name;
                value = (node as XmlAttribute).InnerText;

                if (key.Equals("Type"))
                {
                    this.opcTag.DataType = OpcTagDomParser.GetDataTypeToLoad(value);
                    continue;
                }

                else if (key.Equals("Length"))
                {
                    if (!OpcTag.isStandardDataType(this.opcTag.DataType))
                    {
                        this.opcTag.LengthDataType = Convert.ToInt32(value);
                    }
                }

                else if (key.Equals("Name"))
                {
                    this.opcTag.Name = value;
                }

                else if (key.Equals("Description"))
                {
                    this.opcTag.Description = value;
                }
            }
        }

        /// <summary>
        /// Copies an Alarm element's Name and Prefix back onto the tag; other attributes are
        /// ignored.
        /// </summary>
        private void FillAlarmValues(XmlNode xmlElementNode)
        {
            // Tag Attributes
            String key = "";
            String value = "";
            foreach (XmlNode node in xmlElementNode.Attributes)
            {
                key = (node as XmlAttribute).Name;
                value = (node as XmlAttribute).InnerText;

                if (key.Equals("Name"))
                {
                    this.opcTag.AlarmName = value;
                }

                else if (key.Equals("Prefix"))
                {
                    this.opcTag.AlarmMessagePrefix = value;
                }
            }
        }
    }

    #endregion

    #endregion

    #endregion
}
