using System;
using System.Xml;
using VALVINOR.OPC.Declaration.Model.Mapping;
using VALVINOR.OPC.Declaration.Model.Tags;
using VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags;

namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Mapping
{
    /// <summary>
    /// This class is intended to parser a PvObject model element to Dom tree structure.
    /// </summary>
    public class PvObjectDomParser
    {
        #region Fields

        PvObject pvObject;

        #endregion


        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="pv">The model element that contains the PV information.</param>
        public PvObjectDomParser(PvObject pv)
        {
            pvObject = pv;
        }

        #endregion


        #region Helper conversion methods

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
            if ((null != strValue) && (false == strValue.Equals("")))
                return OpcTagDomParser.GetDataTypeToLoad(strValue);
            else
                return OpcTag.OpcTagDataTypes.NO_DATATYPE;
        }
        #endregion

        #region Dom Manipulation
        /// <summary>
        /// Add PV parameter to XML document
        /// </summary>
        /// <param name="xmlDoc">XML document</param>
        /// <param name="tagObjectTitleNode">"Pv" node becomes child of "TagObjectTitle" node</param>
        /// <param name="isMonitored">true, when only CHanged elements have to be written,<br/>
        ///                           false, when all elements have to be written</param>
        /// <returns>number of added non-default attributes,<br/>
        ///          0 if isMonitored == false (or no attributes are written)</returns>
        public int AddPvData(XmlDocument xmlDoc, XmlElement tagObjectTitleNode, bool isMonitored)
        {
            // Only BitNumber is counted; Name, Task, DataType and IsVector are identification
            // fields written only in full mode.
            int added = 0;

            // create "Pv" node
            XmlElement xPvNode = xmlDoc.CreateElement("PV");

            if (false == isMonitored)
            {
                xPvNode.SetAttribute("Name", pvObject.Name);

                xPvNode.SetAttribute("Task", pvObject.Task);

                if (pvObject.DataType.HasValue)
                {
                    String strVarType = PvObject.GetPvDataTypeAsString(pvObject.DataType);
                    xPvNode.SetAttribute("DataType", strVarType);
                }

                xPvNode.SetAttribute("IsVector", pvObject.IsVector.ToString());
            }

            // In full mode, boolean, string, data and struct types or vectors cannot select a
            // single bit, so the default bit number replaces the model value.
            if (((pvObject.DataType == PvObject.PvDataTypes.vt_boolean) ||
                 (pvObject.DataType == PvObject.PvDataTypes.vt_string) ||
                 (pvObject.DataType == PvObject.PvDataTypes.vt_data)   ||
                 (pvObject.DataType == PvObject.PvDataTypes.vt_struct) || (true == pvObject.IsVector)) && (false == isMonitored))
            {
                xPvNode.SetAttribute("BitNumber", PvObject.BIT_NUMBER_DEFAULT_STRING);
            }
            else
            {
                // In monitored mode the bit number is compared with its default whatever the data
                // type, so a non-default value on a vector is still written.
                if ((true == isMonitored) && (pvObject.BitNumber != PvObject.BIT_NUMBER_DEFAULT_STRING))
                {
                    xPvNode.SetAttribute("BitNumber", pvObject.BitNumber);
                    ++added;
                }
                else if (false == isMonitored)
                {
                    xPvNode.SetAttribute("BitNumber", pvObject.BitNumber);
                    ++added;
                }
            }

            // A monitored PV node is attached only when the bit number differs from its default.
            if ((false == isMonitored) || ((true == isMonitored) && (0 < added)))
                tagObjectTitleNode.AppendChild(xPvNode);

            // Full mode returns 0 even though BitNumber was written and counted.
            if (false == isMonitored)
                return 0;
            else
                return added;
        }

        #endregion


        #region Model Manipulation

        /// <summary>
        /// Extract information from given Dom structure, and fill <paramref name="pvObject"/> model element with information.
        /// </summary>
        /// <remarks>
        /// This method must be called by class which implements the treatment to the structure.
        /// </remarks>
        /// <param name="xmlElementNode">Dom &lt;PV&gt; node.</param>
        public void FillValues(XmlNode xmlElementNode)
        {
            string attrName = "";
            string attrValue = "";

            // DataType precedes BitNumber in the attribute order, so the bit number is not reset by
            // the data type's range check.
            foreach (XmlNode attr in xmlElementNode.Attributes)
            {
                attrName = (attr as XmlAttribute).Name;
                attrValue = (attr as XmlAttribute).InnerText;

                if (attrName.Equals("Name"))
                    pvObject.Name = attrValue;
                else if (attrName.Equals("Task"))
                    pvObject.Task = attrValue;
                else if (attrName.Equals("DataType"))
                    pvObject.DataType = PvObject.GetPvDataTypeByStringValue(attrValue);
                else if (attrName.Equals("IsVector"))
                    pvObject.IsVector = Tools.GetBoolFromString(attrValue);
                else if (attrName.Equals("BitNumber"))
                    pvObject.BitNumber = attrValue;
            }
        }


        #endregion
    }
}
