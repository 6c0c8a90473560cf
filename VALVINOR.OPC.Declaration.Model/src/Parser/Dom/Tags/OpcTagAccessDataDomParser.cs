/*
 * Converts an OpcTagAccessData's three flags (protection, read access, write access) to and from
 * an "Access" XML element, acting on the instance passed to the constructor. AddTagAccessData
 * writes all three flags when isMonitored is false; otherwise it writes only the flags that differ
 * from a freshly constructed OpcTagAccessData. FillValues reads the attributes back into the same
 * model object.
 */
using System;
using System.Xml;
using VALVINOR.OPC.Declaration.Model.Tags;

namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags
{
    /// <summary>
    /// This class is intended to parser a OpcTagAccessData model element to Dom tree structure.
    /// </summary>
    public class OpcTagAccessDataDomParser
    {
        private OpcTagAccessData opcTagAccessData;
        
        public OpcTagAccessDataDomParser(OpcTagAccessData tagAccessData)
        {
            opcTagAccessData = tagAccessData;
        }

        #region Dom Manipulation
        /// <summary>
        /// Returns the number of attributes written in monitored mode; in full mode added is never
        /// incremented, so it returns 0 even though all three attributes are written. For example,
        /// if only Write differs from its default, the element gets just "Write" and the method
        /// returns 1.
        /// </summary>
        public int AddTagAccessData(XmlDocument xmlDoc, XmlElement tagTitleNode, Boolean isMonitored)
        {
            int added = 0;
            XmlElement xTagAccessNode = xmlDoc.CreateElement("Access");
            
            if (false == isMonitored)
            {
                xTagAccessNode.SetAttribute("IsProtected", opcTagAccessData.IsProtected.ToString());
                xTagAccessNode.SetAttribute("Read", opcTagAccessData.ReadAccess.ToString());
                xTagAccessNode.SetAttribute("Write", opcTagAccessData.WriteAccess.ToString());
                tagTitleNode.AppendChild(xTagAccessNode);
            }
            else
            {
                // A default-constructed instance serves as the baseline, so a flag still equal to
                // its default value is left out of the monitored output.
                OpcTagAccessData storedTagAccessData = new OpcTagAccessData();

                // IsProtected attribute
                if (opcTagAccessData.IsProtected != storedTagAccessData.IsProtected)
                {
                    xTagAccessNode.SetAttribute("IsProtected", opcTagAccessData.IsProtected.ToString());
                    ++added;
                }
                // Read attribute
                if (opcTagAccessData.ReadAccess != storedTagAccessData.ReadAccess)
                {
                    xTagAccessNode.SetAttribute("Read", opcTagAccessData.ReadAccess.ToString());
                    ++added;
                }

                // Write attribute
                if (opcTagAccessData.WriteAccess != storedTagAccessData.WriteAccess)
                {
                    xTagAccessNode.SetAttribute("Write", opcTagAccessData.WriteAccess.ToString());
                    ++added;
                }

                // When no flag differs, the empty element is not appended and 0 is returned, so
                // the caller can tell that nothing changed.
                if (0 < added)
                    tagTitleNode.AppendChild(xTagAccessNode);
            }
            return added;
        }
        #endregion

        #region Model manipulation

        /// <summary>
        /// Extract information from given Dom structure, and fill <paramref name="opcTagAccessData"/> model element with information.
        /// </summary>
        /// <remarks>
        /// This method must be called by class which implements the treatment to the structure.
        /// </remarks>
        /// <param name="xmlElementNode">Dom &lt;Access&gt; node.</param>
        public void FillValues(XmlNode xmlElementNode)
        {
            string attrName = "";
            string attrValue = "";

            // Attribute names other than the three handled ones are ignored, and a missing
            // attribute leaves the model's current value unchanged.
            foreach (XmlNode attr in xmlElementNode.Attributes)
            {
                attrName = (attr as XmlAttribute).Name;
                attrValue = (attr as XmlAttribute).InnerText;

                if (attrName.Equals("IsProtected"))
                    opcTagAccessData.IsProtected = Tools.GetBoolFromString(attrValue);
                else if (attrName.Equals("Read"))
                    opcTagAccessData.ReadAccess = Tools.GetBoolFromString(attrValue);
                else if (attrName.Equals("Write"))
                    opcTagAccessData.WriteAccess = Tools.GetBoolFromString(attrValue);
            }
        }

        #endregion
    }
}
