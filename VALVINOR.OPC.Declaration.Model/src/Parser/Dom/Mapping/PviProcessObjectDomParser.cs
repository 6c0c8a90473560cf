using System;
using System.Collections.Generic;
using System.Xml;
using VALVINOR.OPC.Declaration.Model.Mapping;
using VALVINOR.OPC.Declaration.Model.Tags;
using VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags;

namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Mapping
{
    /// <summary>
    /// This class is intended to parser a PviProcessObject model element to Dom tree structure.
    /// </summary>
    public class PviProcessObjectDomParser
    {
        #region Fields

        PviProcessObject pviProcessObject;

        #endregion


        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="pvi">The model element that contains the pvi information.</param>
        public PviProcessObjectDomParser(PviProcessObject pvi)
        {
            pviProcessObject = pvi;
        }

        #endregion


        #region Helper conversion methods

        /// <summary>
        /// Each PVI Process object has a Pvi Type defined outside.
        /// Each Pvi type has a string representation that will be written on Dom.
        /// </summary>
        public static Dictionary<PviProcessObject.PviTypes, string> dictPviTypes;

        /// <summary>
        /// Static constructor fills the type-to-name table once, before any static member is used,
        /// so both save and load see the same eight pairs.
        /// </summary>
        static PviProcessObjectDomParser() 
        {
            // Each enum value appears once; a second Add of the same key would throw here and make
            // the whole type unusable.
            dictPviTypes = new Dictionary<PviProcessObject.PviTypes,string>();
            dictPviTypes.Add(PviProcessObject.PviTypes.POBJ_PVI            , "Pvi");
            dictPviTypes.Add(PviProcessObject.PviTypes.POBJ_LINE           , "Line");
            dictPviTypes.Add(PviProcessObject.PviTypes.POBJ_DEVICE         , "Device");
            dictPviTypes.Add(PviProcessObject.PviTypes.POBJ_STATION        , "Station");
            dictPviTypes.Add(PviProcessObject.PviTypes.POBJ_CPU            , "Cpu");
            dictPviTypes.Add(PviProcessObject.PviTypes.POBJ_MODULE         , "Module");
            dictPviTypes.Add(PviProcessObject.PviTypes.POBJ_TASK           , "Task");
            dictPviTypes.Add(PviProcessObject.PviTypes.POBJ_PVAR           , "Pvar");
        }

        /// <summary>
        /// Given a string-based data type (according to DOM representation), return a OPC data type, model representation.
        /// <br/>
        /// Possible return values:
        /// <code>
        /// <br/> OpcTag.OpcTagDataTypes.BOOLEAN,
        /// <br/> OpcTag.OpcTagDataTypes.SBYTE,
        /// <br/> OpcTag.OpcTagDataTypes.BYTE,
        /// <br/> OpcTag.OpcTagDataTypes.SHORT,
        /// <br/> OpcTag.OpcTagDataTypes.WORD,
        /// <br/> OpcTag.OpcTagDataTypes.INT,
        /// <br/> OpcTag.OpcTagDataTypes.DWORD,
        /// <br/> OpcTag.OpcTagDataTypes.LONG,
        /// <br/> OpcTag.OpcTagDataTypes.LWORD
        /// <br/> OpcTag.OpcTagDataTypes.REAL
        /// <br/> OpcTag.OpcTagDataTypes.LREAL
        /// </code>
        /// </summary>
        /// <param name="strValue">String-based data type as shown in Dom</param>
        /// <returns>OPC data type as shown in OPCDeclaration model</returns>
        public static OpcTag.OpcTagDataTypes? GetOpcDataTypeToLoad(string strValue)
        {
            // A null or empty type string maps to NO_DATATYPE rather than null, so callers of the
            // load path never receive a missing value from this method.
            if ((null != strValue) && (false == strValue.Equals("")))
                return OpcTagDomParser.GetDataTypeToLoad(strValue);
            else
                return OpcTag.OpcTagDataTypes.NO_DATATYPE;
        }

        /// <summary>
        ///  Save the given OPC data type to string representation.
        /// </summary>
        /// <param name="opcDataType">OPC data type as shown in OPCDeclaration model</param>
        /// <returns>String-based data type as shown in Dom, empty if no data type is given</returns>
        public static string GetOpcDataTypeToSave(OpcTag.OpcTagDataTypes? opcDataType)
        {
            // No data type saves as an empty string, which the load method above turns back into
            // NO_DATATYPE.
            if (true == opcDataType.HasValue)
                return OpcTagDomParser.GetDataTypeToSave(opcDataType.Value);
            else
                return "";
        }

        /// <summary>
        /// Throws KeyNotFoundException for any PviTypes value not registered in the static
        /// constructor; a missing type gives null, which SetAttribute writes as an empty attribute.
        /// </summary>
        public static string GetPviTypeToSave(PviProcessObject.PviTypes? aPviType)
        {
            if (true == aPviType.HasValue)
                return dictPviTypes[aPviType.Value];
            else
                return null;
        }

        /// <summary>
        /// Reverse lookup by linear scan over the eight names; the match is case-sensitive, so
        /// "pvi" or an unknown name returns null.
        /// </summary>
        public static PviProcessObject.PviTypes? GetPviTypeToLoad(string strValue)
        {
            foreach (PviProcessObject.PviTypes loadPviType in dictPviTypes.Keys)
            {
                if (dictPviTypes[loadPviType].Equals(strValue))
                    return loadPviType;
            }

            return null;
        }

        #endregion

        #region Dom Manipulation
        /// <summary>
        /// Add PVI parameter to XML document
        /// </summary>
        /// <param name="xmlDoc">XML document</param>
        /// <param name="tagObjectTitleNode">"Pvi" node becomes child of "TagObjectTitle" node</param>
        /// <param name="isMonitored">true, when only CHanged elements have to be written,<br/>
        ///                           false, when all elements have to be written</param>
        /// <returns>number of added non-default attributes,<br/>
        ///          if isMonitored == false only the access type is counted</returns>
        public int AddPviData(XmlDocument xmlDoc, XmlElement tagObjectTitleNode, bool isMonitored)
        {
            // Counts attributes written by this node and its ObjectDescriptor and LinkDescriptor
            // children; in full mode the children always return 0, so only AccessType is counted.
            int added = 0;

            // create "Pvi" node
            XmlElement xPviNode = xmlDoc.CreateElement("PVI");

            // Name, Path and Type identify the object and are written only in full mode, so a
            // monitored node carries only differences and does not count them.
            if (false == isMonitored)
            {
                xPviNode.SetAttribute("Name", pviProcessObject.Name);

                xPviNode.SetAttribute("Path", pviProcessObject.PviPath);

                if (true == pviProcessObject.PviType.HasValue)
                    xPviNode.SetAttribute("Type", GetPviTypeToSave(pviProcessObject.PviType.Value));
            }

            // A missing access type writes nothing in either mode, so it can never count as a
            // difference.
            if (true == pviProcessObject.AccessType.HasValue)
            {
                if ((true == isMonitored) && (PviProcessObject.PVI_ACCESS_TYPE_DEFAULT != pviProcessObject.AccessType))
                {
                    xPviNode.SetAttribute("AccessType", PviProcessObject.GetAccessTypeAsString(pviProcessObject.AccessType));
                    ++added;
                }
                else if (false == isMonitored)
                {
                    xPviNode.SetAttribute("AccessType", PviProcessObject.GetAccessTypeAsString(pviProcessObject.AccessType));
                    ++added;
                }

            }

            // Children are appended to the PVI node before its own attach decision, so their
            // counts must be added first to know whether the monitored node is kept.
            added += AddObjectDescriptorData(xmlDoc, xPviNode, isMonitored);
            added += AddLinkDescriptorData(xmlDoc, xPviNode, isMonitored);

            // A monitored PVI node with no differences anywhere is dropped entirely, keeping the
            // output free of empty elements.
            if ((false == isMonitored) || (0 < added))
            {
                tagObjectTitleNode.AppendChild(xPviNode);
                return added;
            }
            else
                return 0;
        }

        /// <summary>
        /// Add Link Descriptor parameters to XML document
        /// </summary>
        /// <param name="xmlDoc">XML document</param>
        /// <param name="xPviNode">"Link Descriptor" node becomes child of "Pvi" node</param>
        /// <param name="isMonitored">true, when only CHanged elements have to be written,<br/>
        ///                           false, when all elements have to be written</param>
        /// <returns>number of added non-default attributes,<br/>
        ///          0 if isMonitored == false (or no attributes are written)</returns>
        private int AddLinkDescriptorData(XmlDocument xmlDoc, XmlElement xPviNode, bool isMonitored)
        {
            // In monitored mode the count includes the CastMode child, so the LinkDescriptor node
            // survives if only a cast mode setting differs.
            int added = 0;
            XmlElement xLdNode = xmlDoc.CreateElement("LinkDescriptor");

            // In full mode, boolean, string, data and struct types or arrays with more than one
            // element cannot address a single bit, so the default bit number is written in place
            // of the model value.
            if (((pviProcessObject.VT == PviProcessObject.PviVarDataTypes.vt_boolean)     ||
                 (pviProcessObject.VT == PviProcessObject.PviVarDataTypes.vt_string)      ||
                 (pviProcessObject.VT == PviProcessObject.PviVarDataTypes.vt_data)        ||
                 (pviProcessObject.VT == PviProcessObject.PviVarDataTypes.vt_struct)      ||
                 (pviProcessObject.VN > 1)) && (false == isMonitored))
            {
                xLdNode.SetAttribute("BitNumber", PviProcessObject.BIT_NUMBER_DEFAULT_STRING);
            }
            else
            {
                // VN is nullable; a null VN makes the comparison false, so the model bit number is
                // used.
                if ((true  == isMonitored) && (pviProcessObject.BitNumber != PviProcessObject.BIT_NUMBER_DEFAULT_STRING))
                {
                    xLdNode.SetAttribute("BitNumber", pviProcessObject.BitNumber);
                    ++added;
                }
                else if (false == isMonitored)
                {
                    xLdNode.SetAttribute("BitNumber", pviProcessObject.BitNumber);
                    ++added;
                }
            }

            if ((true  == isMonitored) && (pviProcessObject.LdLT != PviProcessObject.LD_LT_DEFAULT))
            {
                xLdNode.SetAttribute("LT", pviProcessObject.LdLT);
                ++added;
            }
            else if (false == isMonitored)
            {
                xLdNode.SetAttribute("LT", pviProcessObject.LdLT);
                ++added;
            }

            added += AddLdCastModeData(xmlDoc, xLdNode, isMonitored);

            // Unlike ObjectDescriptor, the LinkDescriptor node is always attached in full mode,
            // even though its count is then discarded.
            if ((false == isMonitored) || ((true == isMonitored) && (0 < added)))
                xPviNode.AppendChild(xLdNode);

            // Full mode returns 0 so that AddPviData counts only AccessType.
            if (false == isMonitored)
                return 0;
            else
                return added;
        }

        /// <summary>
        /// Add Object Descriptor parameters to XML document
        /// </summary>
        /// <param name="xmlDoc">XML document</param>
        /// <param name="xPviNode">"Object Descriptor" node becomes child of "Pvi" node</param>
        /// <param name="isMonitored">true, when only CHanged elements have to be written,<br/>
        ///                           false, when all elements have to be written</param>
        /// <returns>number of added non-default attributes,<br/>
        ///          0 if isMonitored == false (or no attributes are written)</returns>
        private int AddObjectDescriptorData(XmlDocument xmlDoc, XmlElement xPviNode, bool isMonitored)
        {
            int added = 0;
            // In full mode this node is attached only if at least one counted attribute was set;
            // AT is always counted there, so in practice it is always attached.
            XmlElement xOdNode = xmlDoc.CreateElement("ObjectDescriptor");

            // VT, VN, VL and CD describe the variable layout and are written only in full mode and
            // never counted.
            if (false == isMonitored)
            {
                if (pviProcessObject.VT.HasValue)
                {
                    string xmlStringType = PviProcessObject.GetPviDataTypeAsString(pviProcessObject.VT);
                    xOdNode.SetAttribute("VT", xmlStringType);
                }

                // VN
                string xmlStringVN = "";
                // A missing VN is still written as an empty attribute, so the element always
                // carries VN in full mode.
                if (pviProcessObject.VN.HasValue)
                    xmlStringVN = pviProcessObject.VN.Value.ToString();
                xOdNode.SetAttribute("VN", xmlStringVN);

                // VL
                string xmlStringVL = "";
                if (null != pviProcessObject.VL)
                    xmlStringVL = pviProcessObject.VL.Value.ToString();
                xOdNode.SetAttribute("VL", xmlStringVL);

                // CD
                if (null != pviProcessObject.CD)
                    xOdNode.SetAttribute("CD", pviProcessObject.CD);
            }

            // AT is written unconditionally in full mode even if null; SetAttribute then stores it
            // as an empty value.
            if ((true  == isMonitored) && (pviProcessObject.AT != PviProcessObject.OD_AT_DEFAULT))
            {
                xOdNode.SetAttribute("AT", pviProcessObject.AT);
                ++added;
            }
            else if (false == isMonitored)
            {
                xOdNode.SetAttribute("AT", pviProcessObject.AT);
                ++added;
            }

            if (pviProcessObject.RF.HasValue)
            {
                if ((true  == isMonitored) && (pviProcessObject.RF != PviProcessObject.OD_RF_DEFAULT))
                {
                    xOdNode.SetAttribute("RF", Tools.ConvertToString(pviProcessObject.RF));
                    ++added;
                }
                else if (false == isMonitored)
                {
                    xOdNode.SetAttribute("RF", Tools.ConvertToString(pviProcessObject.RF));
                    ++added;
                }
            }

            // DV and Others are written and counted whenever set, in both modes, without any
            // default comparison.
            if (false == String.IsNullOrEmpty(pviProcessObject.DV))
            {
                xOdNode.SetAttribute("DV", pviProcessObject.DV);
                ++added;
            }

            if (pviProcessObject.WR.HasValue)
            {
                if ((true  == isMonitored) && (pviProcessObject.WR != PviProcessObject.OD_WR_DEFAULT))
                {
                    xOdNode.SetAttribute("WR", pviProcessObject.WR.ToString());
                    ++added;
                }
                else if (false == isMonitored)
                {
                    xOdNode.SetAttribute("WR", pviProcessObject.WR.ToString());
                    ++added;
                }
            }

            if (null != pviProcessObject.Others)
            {
                xOdNode.SetAttribute("Others", pviProcessObject.Others);
                ++added;
            }

            if (0 < added)
                xPviNode.AppendChild(xOdNode);

            if (false == isMonitored)
                return 0;
            else
                return added;
        }

        /// <summary>
        /// In full mode all five cast mode flags are written and nothing is counted; in monitored
        /// mode only flags differing from their defaults are written and counted.
        /// </summary>
        private int AddLdCastModeData(XmlDocument xmlDoc, XmlElement xLdNode, bool isMonitored)
        {
            int added = 0;
            XmlElement xCmNode = xmlDoc.CreateElement("CastMode");

            if (false == isMonitored)
            {
                xCmNode.SetAttribute("Pg2000", pviProcessObject.LdCmPG2000.ToString());
                xCmNode.SetAttribute("Decimal", pviProcessObject.LdCmDecimal.ToString());
                xCmNode.SetAttribute("Range", pviProcessObject.LdCmRangeMonitoring.ToString());
                xCmNode.SetAttribute("Rounding", pviProcessObject.LdCmRounding.ToString());
                xCmNode.SetAttribute("TerminateStrings", pviProcessObject.LdCmTerminateStrings.ToString());

                // Full mode returns early after attaching, so the monitored checks below never run
                // with isMonitored false.
                xLdNode.AppendChild(xCmNode);
                return 0;
            }

            // LdCmPG2000
            if ((true  == isMonitored) && (pviProcessObject.LdCmPG2000 != PviProcessObject.LD_CM_PG2000_DEFAULT))
            {
                xCmNode.SetAttribute("Pg2000", pviProcessObject.LdCmPG2000.ToString());
                ++added;
            }

            // LdCmDecimal
            if ((true == isMonitored) && (pviProcessObject.LdCmDecimal != PviProcessObject.LD_CM_DECIMAL_DEFAULT))
            {
                xCmNode.SetAttribute("Decimal", pviProcessObject.LdCmDecimal.ToString());
                ++added;
            }

            // LdCmRangeMonitoring
            if ((true == isMonitored) && (pviProcessObject.LdCmRangeMonitoring != PviProcessObject.LD_CM_RANGE_MONITORING_DEFAULT))
            {
                xCmNode.SetAttribute("Range", pviProcessObject.LdCmRangeMonitoring.ToString());
                ++added;
            }

            // LdCmRounding
            if ((true == isMonitored) && (pviProcessObject.LdCmRounding != PviProcessObject.LD_CM_ROUNDING_MODE_DEFAULT))
            {
                xCmNode.SetAttribute("Rounding", pviProcessObject.LdCmRounding.ToString());
                ++added;
            }

            // LdCmTerminateStrings
            if ((true == isMonitored) && (pviProcessObject.LdCmTerminateStrings != PviProcessObject.LD_CM_TERMINATE_STRINGS_DEFAULT))
            {
                xCmNode.SetAttribute("TerminateStrings", pviProcessObject.LdCmTerminateStrings.ToString());
                ++added;
            }

            // Attached only when something differs, so a monitored LinkDescriptor never carries an
            // empty CastMode child.
            if (0 < added)
                xLdNode.AppendChild(xCmNode);

            return added;
        }
        #endregion


        #region Model Manipulation

        /// <summary>
        /// Extract information from given Dom structure, and fill <paramref name="pviProcessObject"/> model element with information.
        /// </summary>
        /// <remarks>
        /// This method must be called by class which implements the treatment to the structure.
        /// </remarks>
        /// <param name="xmlElementNode">Dom &lt;PVI&gt; node.</param>
        public void FillValues(XmlNode xmlElementNode)
        {
            string attrName = "";
            string attrValue = "";

            // Only Name and Type are read back; Path, AccessType and the descriptor children
            // written by AddPviData are not restored here.
            foreach (XmlNode attr in xmlElementNode.Attributes)
            {
                // Assumes every entry in Attributes is an XmlAttribute; the cast result is used
                // without a null check.
                attrName = (attr as XmlAttribute).Name;
                attrValue = (attr as XmlAttribute).InnerText;

                if (attrName.Equals("Name"))
                    pviProcessObject.Name = attrValue;
                else if (attrName.Equals("Type"))
                    pviProcessObject.PviType = GetPviTypeToLoad(attrValue);
            }
        }


        #endregion
    }
}
