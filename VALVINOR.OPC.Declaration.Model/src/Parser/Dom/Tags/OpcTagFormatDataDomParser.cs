/*
 * Writes a tag's array layout as a Format XML element and reads it back. Full tags get every
 * attribute, with element count and bounds only for a vector. For supervised tags, each value is
 * compared with a freshly constructed OpcTagFormatData, and only differing ones are written and
 * counted, so the caller can drop a Supervised element that adds nothing. FillValues applies the
 * attributes in document order.
 */
using System;
using System.Xml;
using VALVINOR.OPC.Declaration.Model.Tags;

namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags
{
    #region VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags.OpcTagFormatDataDomParser
    public class OpcTagFormatDataDomParser
    {
        /// <summary>
        /// Format data that AddTagFormatData writes or FillValues overwrites.
        /// </summary>
        private OpcTagFormatData opcTagFormatData;

        public OpcTagFormatDataDomParser(OpcTagFormatData format)
        {
            this.opcTagFormatData = format;
        }

        /// <summary>
        /// Returns the number of attributes written that differ from defaults; full mode always
        /// attaches the node and returns 0, since full tags are kept anyway.
        /// </summary>
        public int AddTagFormatData(XmlDocument xmlDoc, XmlElement tagTitleNode, Boolean isMonitored)
        {
            // Number of optional values added
            int numOptionalValues = 0;

            // Creates the <Format> node
            XmlElement formatNode = xmlDoc.CreateElement("Format");

            // Full mode writes IsVector before Elements, so FillValues sees IsVector first when
            // reading a full tag back.
            if (!isMonitored)
            // Creates the <Format> node into the <Tag> node with all attributes
            {
                formatNode.SetAttribute("IsVector", opcTagFormatData.IsVector.ToString());
                if (opcTagFormatData.IsVector == true)
                {
                    formatNode.SetAttribute("Elements", opcTagFormatData.ElementCount.ToString());
                    formatNode.SetAttribute("LowerBound", opcTagFormatData.LowerBound.ToString());
                    formatNode.SetAttribute("UpperBound", opcTagFormatData.UpperBound.ToString());
                }
                formatNode.SetAttribute("IsArrayElement", opcTagFormatData.IsArrayElement.ToString());
                formatNode.SetAttribute("Index", opcTagFormatData.Index.ToString());
                tagTitleNode.AppendChild(formatNode);
            }
            else
            // Creates the <Format> node into the <Supervised> node with some of its attributes
            {
                // Defaults come from the parameterless constructor, so changing them changes which
                // values supervised tags store. Elements and bounds are compared only for vectors.
                // If only Index differs, the Format node gets just Index and 1 is returned.
                OpcTagFormatData defaultFormat = new OpcTagFormatData();

                if (opcTagFormatData.IsVector != defaultFormat.IsVector)
                {
                    formatNode.SetAttribute("IsVector", opcTagFormatData.IsVector.ToString());
                    numOptionalValues++;
                }
                if (opcTagFormatData.IsVector == true)
                {
                    if (opcTagFormatData.ElementCount != defaultFormat.ElementCount)
                    {
                        formatNode.SetAttribute("Elements", opcTagFormatData.ElementCount.ToString());
                        numOptionalValues++;
                    }
                    if (opcTagFormatData.LowerBound != defaultFormat.LowerBound)
                    {
                        formatNode.SetAttribute("LowerBound", opcTagFormatData.LowerBound.ToString());
                        numOptionalValues++;
                    }
                    if (opcTagFormatData.UpperBound != defaultFormat.UpperBound)
                    {
                        formatNode.SetAttribute("UpperBound", opcTagFormatData.UpperBound.ToString());
                        numOptionalValues++;
                    }
                }
                if (opcTagFormatData.IsArrayElement != defaultFormat.IsArrayElement)
                {
                    formatNode.SetAttribute("IsArrayElement", opcTagFormatData.IsArrayElement.ToString());
                    numOptionalValues++;
                }
                if (opcTagFormatData.Index != defaultFormat.Index)
                {
                    formatNode.SetAttribute("Index", opcTagFormatData.Index.ToString());
                    numOptionalValues++;
                }

                // Return the numOptionalValues to check if the source tag needs a supervised tag data value.
                if (numOptionalValues > 0)
                {
                    // An empty Format node is not attached, so a supervised tag with default
                    // format has no Format child.
                    tagTitleNode.AppendChild(formatNode);
                }
            }

            return numOptionalValues;
        }

        /// <summary>
        /// IsVector must precede Elements in the attribute order; otherwise the count is forced to
        /// 1.
        /// </summary>
        public void FillValues(XmlNode xmlElementFormatDataNode)
        {
            // Unknown names are skipped and absent ones keep current values. LowerBound and
            // UpperBound are applied whatever IsVector is, unlike Elements. Numeric text goes
            // through Convert.ToInt32, which throws FormatException on non-numeric input.
            String key = "";
            String value = "";
            foreach (XmlNode attrNode in xmlElementFormatDataNode.Attributes)
            {
                key = (attrNode as XmlAttribute).Name;
                value = (attrNode as XmlAttribute).InnerText;
                if (key.Equals("IsVector"))
                {
                    opcTagFormatData.IsVector = Tools.GetBoolFromString(value);
                    continue;
                }
                else if (key.Equals("Elements"))
                {
                    if (opcTagFormatData.IsVector == true)
                    {
                        opcTagFormatData.ElementCount = Convert.ToInt32(value);
                    }
                    else
                    {
                        opcTagFormatData.ElementCount = 1;
                    }
                    continue;
                }
                else if (key.Equals("LowerBound"))
                {
                    opcTagFormatData.LowerBound = Convert.ToInt32(value);
                    continue;
                }
                else if (key.Equals("UpperBound"))
                {
                    opcTagFormatData.UpperBound = Convert.ToInt32(value);
                    continue;
                }
                else if (key.Equals("IsArrayElement"))
                {
                    opcTagFormatData.IsArrayElement = Tools.GetBoolFromString(value);
                    continue;
                }
                else if (key.Equals("Index"))
                {
                    opcTagFormatData.Index = Convert.ToInt32(value);
                    continue;
                }
            }
        }
    }
    #endregion
}
