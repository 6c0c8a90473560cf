/*
 * Writes a tag's manual-value setting as a Values XML element and reads it back. Full tags always
 * get both attributes; supervised tags get only those differing from a default OpcTagValuesData,
 * and the returned count tells the tag parser whether the Supervised element is worth keeping.
 */
using System;
using System.Xml;
using VALVINOR.OPC.Declaration.Model.Tags;

namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags
{
    #region VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags.OpcTagValuesDataDomParser
    public class OpcTagValuesDataDomParser
    {
        private OpcTagValuesData opcTagValuesData;

        public OpcTagValuesDataDomParser(OpcTagValuesData valuesData)
        {
            this.opcTagValuesData = valuesData;
        }

        /// <summary>
        /// Returns 0 in full mode and up to 2 in supervised mode, one per differing attribute; in
        /// supervised mode the node is attached only when something was written.
        /// </summary>
        public int AddTagValuesData(XmlDocument xmlDoc, XmlElement tagTitleNode, Boolean isMonitored)
        {
            int numOptionalValues = 0;

            // Creates the <Values> node
            XmlElement valuesNode = xmlDoc.CreateElement("Values");

            if (!isMonitored)
            // Creates the <Values> node into the <Tag> node with all attributes
            {
                valuesNode.SetAttribute("Manual", opcTagValuesData.IsManual.ToString());
                valuesNode.SetAttribute("ManualValue", opcTagValuesData.ManualValue);

                tagTitleNode.AppendChild(valuesNode);

            }
            else
            // Creates the <Values> node into the <Supervised> node with some of its attributes
            {
                OpcTagValuesData defaultValues = new OpcTagValuesData();

                if (opcTagValuesData.IsManual != defaultValues.IsManual)
                {
                    valuesNode.SetAttribute("Manual", opcTagValuesData.IsManual.ToString());
                    numOptionalValues++;
                }
                // String != compares contents, so a separate but equal ManualValue string counts
                // as unchanged.
                if (opcTagValuesData.ManualValue != defaultValues.ManualValue)
                {
                    valuesNode.SetAttribute("ManualValue", opcTagValuesData.ManualValue);
                    numOptionalValues++;
                }

                // Return the numOptionalValues to check if the source tag needs a supervised tag data value.
                if (numOptionalValues > 0)
                {
                    tagTitleNode.AppendChild(valuesNode);
                }
            }
            return numOptionalValues;
        }

        /// <summary>
        /// Applies Manual and ManualValue and ignores other attributes; an absent attribute leaves
        /// the current value.
        /// </summary>
        public void FillValues(XmlNode xmlElementNode)
        {
            String key = "";
            String value = "";
            foreach (XmlNode attrNode in xmlElementNode.Attributes)
            {
                key = (attrNode as XmlAttribute).Name;
                value = (attrNode as XmlAttribute).InnerText;

                if (key.Equals("Manual"))
                {
                    opcTagValuesData.IsManual = Tools.GetBoolFromString(value);
                    continue;
                }
                else if (key.Equals("ManualValue"))
                {
                    opcTagValuesData.ManualValue = value;
                    continue;
                }
            }
        }
    }
    #endregion
}
