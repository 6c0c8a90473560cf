/*
 * Converts a delimiter-separated export into an OPCS XML document and saves it. Main fills the
 * type table and ArgsRead takes the source, target, configuration type and delimiter. CsvRead then
 * walks the file line by line: lines starting with '#' switch the current section, and every other
 * row of a known section is split into a 52-slot field array and handed to the builder method for
 * that section. The builders add elements to the shared BuildXmlDocParser document, print bad
 * fields with their line and column, and count them in m_Errors. Tags that name a conversion are
 * queued and resolved only after the whole file is read; then the document is saved to the target
 * path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using VALVINOR.OPC.Declaration.Model.Mapping;
using VALVINOR.OPC.Declaration.Model;
using VALVINOR.OPC.Declaration.Model.Tags;
using VALVINOR.OPC.Declaration.Model.Alarms;
using VALVINOR.OPC.Declaration.Model.Parser;
using VALVINOR.OPC.Declaration.Model.Parser.Dom.Building;
using VALVINOR.OPC.Declaration.Model.Parser.Dom.Mapping;

namespace VALVINOR.OPC.Converter
{

///------------------------------------------------------------------------------
/// <summary>
/// Converter from CSV file to OPCS  
/// </summary>
///------------------------------------------------------------------------------
class OpcConverter
{

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Forms the OPCS OPC node
    /// </summary>
    /// <param name="OpcParameter">OPC parameters from CSV file</param>
    ///------------------------------------------------------------------------------
	private void ItemCreate(string[] sOpcParameter)
	{
        // Write OPCS file (1 csv line to 1 tag)
		XmlElement tagOpcNode = Parser.XmlDoc.CreateElement("OPC");
		XmlElement tagPviNode = Parser.XmlDoc.CreateElement("PVI");
        XmlElement tagPvNode = Parser.XmlDoc.CreateElement("PV");
		XmlElement tagAlarmNode = Parser.XmlDoc.CreateElement("Alarm");

		// CreateSubBranches receives the tag name from column 1. The element it returns is the
		// parent for this row's OPC, PVI or PV, and Alarm children, and it is also the element
		// queued for conversion handling.
		XmlElement branches = BuildTagObjectParser.CreateSubBranches(Parser.XmlDoc, Parser.ParentTagsNode, sOpcParameter[1]);

		// OpcNodeCreate can stop early on a bad field. The OPC element is appended anyway, and
		// then holds only the attributes set before the failing field.
		OpcNodeCreate(tagOpcNode, sOpcParameter);
		branches.AppendChild(tagOpcNode);

        // Create PVI or PV node
        if (m_sConfigType == false) // WIN
        {
            // m_sConfigType false (the default, or '-t WIN') selects a PVI element; true ('-t
            // SG4') selects a PV element instead.
            PviNodeCreate(tagPviNode, sOpcParameter);
            branches.AppendChild(tagPviNode);
            // Column 30 is compared without regard to case, unlike the other Yes/No columns, and
            // column 31 holds the conversion name. The pair is queued rather than resolved now
            // because m_Conversions is filled only when the Conversions section is read, which may
            // come later in the file. CsvRead empties the queue after the last line.
            if (!String.IsNullOrEmpty(sOpcParameter[30]) && sOpcParameter[30].ToLower() == CSV_KEY_YES.ToLower()
                && !String.IsNullOrEmpty(sOpcParameter[31]))
            {
                m_ConversionTags.Enqueue(new Tuple<string, XmlElement>(sOpcParameter[31], branches));
            }
        }
        else // SG4
        {
            PvNodeCreate(tagPvNode, sOpcParameter);
            branches.AppendChild(tagPvNode);
        }
        // Create Alarm node for current OPC item if necessary
		AlarmNodeCreate(tagAlarmNode, sOpcParameter);
		if (tagAlarmNode != null)
		{
			branches.AppendChild(tagAlarmNode);
		}
	}

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Forms the OPCS OPC node
    /// </summary>
    /// <param name="OpcParameter">OPC parameters from CSV file</param>
    ///------------------------------------------------------------------------------
    private void OpcNodeCreate(XmlElement tagOpcNode, string[] sOpcParameter)
    {
        // OPC node
        string sName = "";

        // A path that is exactly the address-space root adds nothing, so the name is just column
        // 1. Otherwise the root and the backslash after it are cut: the key is 15 characters,
        // hence 16. Example: column 0 @"\\Address Space\Area\Unit" with column 1 "Temp" becomes
        // "Area\Unit", then "Area.Unit.", and the Name is "Area.Unit.Temp".
        if (sOpcParameter[0].CompareTo(CSV_KEY_ADDRESS_SPACE) != 0)
        {
            // Remove service name (Example product: "\\Address Space\SERVICE_123") 
            sName = sOpcParameter[0].Remove(0, 16);
            sName = sName.Replace("\\", ".");
            sName += ".";
        }

        sName += sOpcParameter[1];

        tagOpcNode.SetAttribute("Name", sName);

        //////////////////////// OPC data type
        OpcTag opctagTemp = new OpcTag();
		// Column 13 holds the OPC type name. A null result means the name was not recognised, and
		// the row is reported as an error.
		OpcTag.OpcTagDataTypes? OpcDataType = OpcTagObjectDomParser.GetOpcDataTypeToLoad(sOpcParameter[13]);


        if (OpcDataType == null)
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[13] + ") Error: wrong OPC Type");
            m_Errors++;
            return;
        }

		opctagTemp.DataType = OpcDataType.Value;

		string sType = "";
		OpcTagObject.CalculateTagObjectType(opctagTemp);
		// The Type attribute is the server type string derived from the parsed data type, not the
		// text of column 13.
		sType = OpcTagObject.GetOpcServerTypeAsString(OpcTagObject.CalculateTagObjectType(opctagTemp));
		
		tagOpcNode.SetAttribute("Type", sType);

		//////////////////////// IsVector
        string sIsVector = OPCS_KEY_FALSE;

        // Yes/No columns are matched case-sensitively against "Yes" and "No". Any other text,
        // including an empty cell, is an error.
        if (sOpcParameter[15] == CSV_KEY_YES)
        {
          sIsVector = OPCS_KEY_TRUE;
        }
        else if (sOpcParameter[15] != CSV_KEY_NO)
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[15] + ") Error: incorrect IsVector parameter");
            m_Errors++;
            return;
        }

        // STRING tags are always written as vectors, whatever column 15 says, because the element
        // count below counts characters for them.
        if (sOpcParameter[13].Equals(OpcTag.OpcTagDataTypes.STRING.ToString()))
        {
            sIsVector = OPCS_KEY_TRUE;
        }

        // IsVector node
        tagOpcNode.SetAttribute("IsVector", sIsVector);

        //////////////////////// Element count
        int nElementCount = 1;

        // Int32.Parse throws FormatException or OverflowException for a non-numeric or too large
        // column 16; the catch reports that as an error.
        if (sOpcParameter[15] == CSV_KEY_YES)
        {
            try
            {
                nElementCount = Int32.Parse(sOpcParameter[16]);
            }
            catch (Exception)
            {
				Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[16] + ") Error: ElementCount cannot be parsed as numeric value.");
                m_Errors++;
                return;
            }
        }

        // For STRING the count is multiplied by the length in column 14. Example: IsVector Yes,
        // column 16 "10" and column 14 "20" give ElementCount 200. With IsVector No the count is
        // just the length, 20.
        if (sOpcParameter[13].Equals(OpcTag.OpcTagDataTypes.STRING.ToString()))
        {
            int nDataLength = 1;
            try
            {
                nDataLength = Int32.Parse(sOpcParameter[14]);
            }
            catch (Exception)
            {
				Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[14] + ") Error: DataLength cannot be parsed as numeric value.");
                m_Errors++;
                return;
            }
            nElementCount *= nDataLength;
        }

        // Element count node
        tagOpcNode.SetAttribute("ElementCount", nElementCount.ToString());

        //////////////////////// Element address
        string sElementAddress = OPCS_KEY_FALSE;

        if (sOpcParameter[17] == CSV_KEY_YES)
        {
            sElementAddress = OPCS_KEY_TRUE;
        }
        else if (sOpcParameter[17] != CSV_KEY_NO)
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[17] + ") Error: incorrect ElementAddress parameter");
            m_Errors++;
            return;
        }

        // Element address node
        tagOpcNode.SetAttribute("ElementAddress", sElementAddress);

        //////////////////////// Access rights
        string sAccessRights = "";

        // Column 21 is the read flag and column 22 the write flag. The four Yes/No pairs map to
        // read/write, read, write and No access. Any other combination is reported at the column
        // of the read flag.
        if (sOpcParameter[21] == CSV_KEY_YES && sOpcParameter[22] == CSV_KEY_YES)
        {
            sAccessRights = OPCS_KEY_READ_WRITE;
        }
        else if (sOpcParameter[21] == CSV_KEY_YES && sOpcParameter[22] == CSV_KEY_NO)
        {
            sAccessRights = OPCS_KEY_READ;
        }
        else if (sOpcParameter[21] == CSV_KEY_NO && sOpcParameter[22] == CSV_KEY_YES)
        {
            sAccessRights = OPCS_KEY_WRITE;
        }
        else if (sOpcParameter[21] == CSV_KEY_NO && sOpcParameter[22] == CSV_KEY_NO)
        {
            sAccessRights = OPCS_KEY_NO_ACCESS;
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[21] + ") Error: wrong OPC tag access right");
            m_Errors++;
            return;
        }

        // Access rights node
        tagOpcNode.SetAttribute("AccessRights", sAccessRights);

        //////////////////////// WriteResponse
        string sWriteResponse = OPCS_KEY_FALSE;

        if (sOpcParameter[24] == CSV_KEY_YES)
        {
            sWriteResponse = OPCS_KEY_TRUE;
        }
        else if (sOpcParameter[24] != CSV_KEY_NO)
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[24] + ") Error: incorrect WriteResponse parameter");
            m_Errors++;
            return;
        }

        // WriteResponse node
        tagOpcNode.SetAttribute("WriteResponse", sWriteResponse);

        //////////////////////// IsManual
        string sIsManual = OPCS_KEY_FALSE;

        if (sOpcParameter[28] == CSV_KEY_YES)
        {
            sIsManual = OPCS_KEY_TRUE;
        }
        else if (sOpcParameter[28] != CSV_KEY_NO)
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[28] + ") Error: incorrect IsManual parameter");
            m_Errors++;
            return;
        }

        // IsManual node
        tagOpcNode.SetAttribute("IsManual", sIsManual);

        // ManualValue is copied from column 29 without checks, and IsProtected is always false.
        tagOpcNode.SetAttribute("ManualValue", sOpcParameter[29]);
        tagOpcNode.SetAttribute("IsProtected", OPCS_KEY_FALSE);
    }

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Forms the OPCS PVI node
    /// </summary>
    /// <param name="OpcParameter">OPC parameters from CSV file</param>
    ///------------------------------------------------------------------------------
    private void PviNodeCreate(XmlElement tagPviNode, string[] sOpcParameter)
    {
        //////////////////////// Name
        string sPviName = "";

        // The path comes from the right-most non-empty column among 9 down to 4, so the most
        // specific level wins. Only that one column is used, not a join of several.
        if (sOpcParameter[9] != "")
        {
            sPviName += sOpcParameter[9];
        }
        else if (sOpcParameter[8] != "")
        {
            sPviName += sOpcParameter[8];
        }
        else if (sOpcParameter[7] != "")
        {
            sPviName += sOpcParameter[7];
        }
        else if (sOpcParameter[6] != "")
        {
            sPviName += sOpcParameter[6];
        }
        else if (sOpcParameter[5] != "")
        {
            sPviName += sOpcParameter[5];
        }
        else if (sOpcParameter[4] != "")
        {
            sPviName += sOpcParameter[4];
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[4] + ") Error: OPC tag hasn't PVI path");
            m_Errors++;
            return;
        }
        // Every occurrence of the column 4 text in the chosen path is replaced by "Pvi", which
        // gives the path's root the fixed name. Example: with column 4 "Root", the path
        // "Root\Line\Cpu" becomes "Pvi\Line\Cpu".
        if (sOpcParameter[4] != OPCS_KEY_PVI)
        {
            sPviName = sPviName.Replace(sOpcParameter[4], OPCS_KEY_PVI);
        }
        // The variable part is column 10 when set, otherwise the tag name from column 1.
        if (sOpcParameter[10] != "")
        {
            sPviName = sPviName + "/" + sOpcParameter[10];
        }
        else
        {
            sPviName = sPviName + "/" + sOpcParameter[1];
        }
        // After backslashes become slashes, the name gets an '@' prefix, plus a '/' when one is
        // missing. Example: "Pvi\Line\Cpu/Var" becomes "@/Pvi/Line/Cpu/Var".
        sPviName = sPviName.Replace('\\', '/');
        if (!sPviName.StartsWith("@"))
        {
            if (!sPviName.StartsWith("/"))
                sPviName = "@/" + sPviName;
            else
                sPviName = "@" + sPviName;
        }

        //////////////////////// LinkDescriptor

        double dValue = (double)0;
        // Two descriptors are built here. csLinkDescriptor becomes the ObjectDescriptor and
        // linkDescriptor the LinkDescriptor. Both share the VT, VN and VL prefix; CD, AT and RF go
        // only into the object descriptor, while CM, LT, VA and HY go only into the link
        // descriptor.
        string csLinkDescriptor = "", linkDescriptor = "";
        try
		{
            // The dictionary indexer throws KeyNotFoundException for a type name that is not in
            // the table, and the catch reports it as an invalid VT.
            csLinkDescriptor += "VT=" + dicDataTypes[sOpcParameter[13]];
        }
        catch
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[13] + ") Error: invalid VT");
            m_Errors++;
            return;
        }
        if (sOpcParameter[15] == CSV_KEY_YES)
        {
            // Double.TryParse only validates the column; the original text is what gets written,
            // so "10" stays "10".
            if (Double.TryParse(sOpcParameter[16], out dValue))
            {
                csLinkDescriptor += " VN=" + sOpcParameter[16];
            }
            else
            {
				Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[16] + ") Error: invalid VN");
                m_Errors++;
                return;
            }
        }
        else
        {
            csLinkDescriptor += " VN=1";
        }
        if (Double.TryParse(sOpcParameter[14], out dValue))
        {
            csLinkDescriptor += " VL=" + sOpcParameter[14];
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[14] + ") Error: invalid VL");
            m_Errors++;
            return;
        }
        // This takes a copy of the shared prefix, for example "VT=f32 VN=1 VL=4", before the parts
        // that belong only to the object descriptor are appended.
        linkDescriptor = csLinkDescriptor;
        if (sOpcParameter[10] != "")
        {
            csLinkDescriptor += " CD=" + sOpcParameter[10];
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[10] + ") Error: invalid CD");
            m_Errors++;
            return;
        }
        // AT lists r, w or rw from columns 21 and 22. OpcNodeCreate accepts No access, but here a
        // tag that is neither readable nor writable is rejected.
        if (sOpcParameter[21] == CSV_KEY_YES || sOpcParameter[22] == CSV_KEY_YES)
        {
            csLinkDescriptor += " AT=";
            if (sOpcParameter[21] == CSV_KEY_YES)
            {
                csLinkDescriptor += "r";
            }
            if (sOpcParameter[22] == CSV_KEY_YES)
            {
                csLinkDescriptor += "w";
            }
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[21] + ") Error: invalid Read/Write access");
            m_Errors++;
            return;
        }
        if (Double.TryParse(sOpcParameter[25], out dValue))
        {
            csLinkDescriptor += " RF=" + sOpcParameter[25];
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[25] + ") Error: invalid RF");
            m_Errors++;
            return;
        }
        // A numeric column 27 adds CM. The word "standard", in any letter case, adds nothing.
        // Anything else is an error.
        if (Double.TryParse(sOpcParameter[27], out dValue))
        {
            linkDescriptor += " CM=" + sOpcParameter[27];
        }
        else if (!sOpcParameter[27].Equals("standard", StringComparison.OrdinalIgnoreCase))
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[27] + ") Error: invalid CM");
            m_Errors++;
            return;
        }
        // Example: a FLOAT32 scalar with VL 4, CD "gVar", read and write, RF 100 and CM "standard"
        // gives ObjectDescriptor "VT=f32 VN=1 VL=4 CD=gVar AT=rw RF=100" and LinkDescriptor
        // "VT=f32 VN=1 VL=4 LT=prc".
        linkDescriptor += " LT=prc";

        // Column 17 flags an element address, with its index in column 18; column 19 flags a bit
        // number, with its value in column 20. The two exclude each other. An element address is
        // written in brackets, e.g. VA=[3], and a bit number without them, e.g. VA=3.
        if (sOpcParameter[17] == CSV_KEY_YES && sOpcParameter[19] == CSV_KEY_YES)
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[17] + ") Error: tag cannot have BitNumber and ElementAddress at the same time");
            m_Errors++;
            return;
        }

        if (sOpcParameter[17] == CSV_KEY_YES)
        {
            if (Double.TryParse(sOpcParameter[18], out dValue))
                linkDescriptor += " VA=[" + sOpcParameter[18] + "]";
            else
            {
				Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[18] + ") Error: invalid ElementAddress");
                m_Errors++;
                return;
            }
        }
        else if (sOpcParameter[19] == CSV_KEY_YES)
        {
            if (Double.TryParse(sOpcParameter[20], out dValue))
                linkDescriptor += " VA=" + sOpcParameter[20];
            else
            {
				Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[20] + ") Error: invalid BitNumber");
                m_Errors++;
                return;
            }
        }
        // HY is optional: a non-numeric or empty column 26 is left out without an error.
        if (Double.TryParse(sOpcParameter[26], out dValue))
        {
            linkDescriptor += " HY=" + sOpcParameter[26];
        }

        // ------- Created PVI tag	
        tagPviNode.SetAttribute("Name", sPviName);

        // Type                                                    
        tagPviNode.SetAttribute("Type", PviProcessObjectDomParser.dictPviTypes[PviProcessObject.PviTypes.POBJ_PVAR]);

        // ObjectDescriptor                                                                 
        tagPviNode.SetAttribute("ObjectDescriptor", csLinkDescriptor);

        // LinkDescriptor                                                                 
        tagPviNode.SetAttribute("LinkDescriptor", linkDescriptor);

        // AccessType                                               
        tagPviNode.SetAttribute("AccessType", sOpcParameter[49]);
    }

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Forms the OPCS PV node
    /// </summary>
    /// <param name="OpcParameter">OPC parameters from CSV file</param>
    ///------------------------------------------------------------------------------
    private void PvNodeCreate(XmlElement tagPvNode, string[] sOpcParameter)
    {
        // The PV name falls back from column 10 to the tag name in column 1, and the task falls
        // back from column 9 to "GLOBAL".
        string name = null;
		if( sOpcParameter[10] != "")
		{
			name = sOpcParameter[10];
		}
		else
		{
			name = sOpcParameter[1];
		}

        string task = null;
		if(sOpcParameter[9] != "")
		{
			task = sOpcParameter[9];
		}
		else
		{
			task ="GLOBAL";
		}

        // Name                                                    
        tagPvNode.SetAttribute("Name", name);
        // Task                                                    
        tagPvNode.SetAttribute("Task", task);
    }

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Forms the OPCS OPC Alarm node (alarm depend on "Enable alarm" parameter from CSV file)
    /// </summary>
    /// <param name="OpcParameter">OPC parameters from CSV file</param>
    ///------------------------------------------------------------------------------
    private void AlarmNodeCreate(XmlElement tagAlarmNode, string[] sOpcParameter)
    {
        // Alarm node
        if (sOpcParameter[33] == CSV_KEY_YES )
        {
            // Column 33 enables the alarm. A limit alarm name in column 34 takes precedence over a
            // digital alarm name in column 35.
            if (sOpcParameter[34] != "")
            {
                tagAlarmNode.SetAttribute("Name", sOpcParameter[34]);
                tagAlarmNode.SetAttribute("Type", OPCS_KEY_LIMIT);
            }
            else if (sOpcParameter[35] != "")
            {
                tagAlarmNode.SetAttribute("Name", sOpcParameter[35]);
                tagAlarmNode.SetAttribute("Type", OPCS_KEY_DIGITAL);
            }
            else
            {
                tagAlarmNode = null;
            }
        }
        else // Create Alarm = NO
        {
            tagAlarmNode = null;
        }
    }

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Creates XML node with digital alarm definition
    /// </summary>
    /// <param name="sOpcParameter">Digital alarm parameters from CSV file</param>
    ///------------------------------------------------------------------------------
    private void DigitalAlarmCreate(string[] sOpcParameter)
    {
		// The three child elements are built first and attached to the Alarm element and the
		// digital alarms parent only at the end. Any early return therefore drops the whole
		// definition from the document.
		XmlElement baseDigitalAlarmnode = Parser.XmlDoc.CreateElement("Base");
		XmlElement digitalDigitalAlarmnode = Parser.XmlDoc.CreateElement(OPCS_KEY_DIGITAL);

        // Column 1 is the definition name and column 3 the update rate; both are copied without
        // checks.
        baseDigitalAlarmnode.SetAttribute("Name", sOpcParameter[1]);
        baseDigitalAlarmnode.SetAttribute("UpdateRate", sOpcParameter[3]);

        string digitalAlarmEnabledProperty = "";
        if (sOpcParameter[2] == CSV_KEY_YES)
        {
            digitalAlarmEnabledProperty = OPCS_KEY_TRUE;
        }
        else if (sOpcParameter[2] == CSV_KEY_NO)
        {
            digitalAlarmEnabledProperty = OPCS_KEY_FALSE;
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[2] + ") Error: wrong digital alarm enabled property");
            m_Errors++;
            return;
        }
        digitalDigitalAlarmnode.SetAttribute("Enabled", digitalAlarmEnabledProperty);

        string digitalAlarmEnabledValue = "";
        // The value column must read exactly "True (1)" or "False (0)", which map to true and
        // false.
        if (sOpcParameter[4] == CSV_KEY_TRUE_1)
        {
            digitalAlarmEnabledValue = OPCS_KEY_TRUE;
        }
        else if (sOpcParameter[4] == CSV_KEY_FALSE_0)
        {
            digitalAlarmEnabledValue = OPCS_KEY_FALSE;
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[4] + ") Error: wrong digital alarm value");
            return;
        }
        digitalDigitalAlarmnode.SetAttribute("Value", digitalAlarmEnabledValue);

        digitalDigitalAlarmnode.SetAttribute("Message", sOpcParameter[5]);
        digitalDigitalAlarmnode.SetAttribute("Severity", sOpcParameter[6]);

        string digitalAlarmAcknowledgeEnabled = "";
        if (sOpcParameter[7] == CSV_KEY_YES)
        {
            digitalAlarmAcknowledgeEnabled = OPCS_KEY_TRUE;
        }
        else if (sOpcParameter[7] == CSV_KEY_NO)
        {
            digitalAlarmAcknowledgeEnabled = OPCS_KEY_FALSE;
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[7] + ") Error: wrong digital alarm acknowledge required");
            m_Errors++;
            return;
        }
        digitalDigitalAlarmnode.SetAttribute("AcknowledgeRequired", digitalAlarmAcknowledgeEnabled);


		XmlElement returnToNormalDigitalAlarmnode = Parser.XmlDoc.CreateElement("ReturnToNormal");
        // YesToTrue returns "" for anything other than an exact Yes or No, and that empty result
        // is treated as an error here.
        string digitalAlarmReturnToNormalEnabled = YesToTrue(sOpcParameter[8]);
        if (digitalAlarmReturnToNormalEnabled != "")
        {
            returnToNormalDigitalAlarmnode.SetAttribute("Enabled", digitalAlarmReturnToNormalEnabled);
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[7] + ") Error: wrong digital alarm return to normal enabled");
            m_Errors++;
            return;
        }
        returnToNormalDigitalAlarmnode.SetAttribute("Message", sOpcParameter[9]);

		XmlElement digitalAlarmNode = Parser.XmlDoc.CreateElement("Alarm");
        digitalAlarmNode.AppendChild(baseDigitalAlarmnode);
        digitalAlarmNode.AppendChild(digitalDigitalAlarmnode);
        digitalAlarmNode.AppendChild(returnToNormalDigitalAlarmnode);

        Parser.ParentDigitalAlarmsNode.AppendChild(digitalAlarmNode);
    }

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Converts a CSV Yes/No value into an OPCS true/false value
    /// </summary>
    /// <param name="sCsvBoolParam">Yes/No value from CSV file</param>
    /// <returns>"true", "false" or an empty string if the value is invalid</returns>
    ///------------------------------------------------------------------------------
    private string YesToTrue(string sCsvBoolParam)
    {
        // Matching is exact and case-sensitive, so "yes" or an empty cell also yields "". Each
        // caller decides whether that is an error or a default.
        if (sCsvBoolParam == CSV_KEY_YES)
        {
            return OPCS_KEY_TRUE;
        }
        else if(sCsvBoolParam == CSV_KEY_NO)
        {
            return OPCS_KEY_FALSE;
        }
        else
        {
            return "";
        }
    }

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Fills a limit alarm sub node (LoLo, Lo, Hi, HiHi, ReturnToNormal)
    /// </summary>
    /// <param name="subAlarmNode">Sub alarm node to fill</param>
    /// <param name="sAlarmParameter">Value, Enabled, Message, Severity and AcknowledgeRequired</param>
    ///------------------------------------------------------------------------------
    private void SubLimitAlarmCreate(XmlElement subAlarmNode, string[] sAlarmParameter)
    {
        // An empty value leaves out the Value attribute; the ReturnToNormal node relies on this.
        if (sAlarmParameter[0] != "")
        {
            subAlarmNode.SetAttribute("Value", sAlarmParameter[0]);
        }

        // Enabled is the only required field. On failure the node keeps at most its Value, and
        // LimitAlarmCreate still appends it.
        string alarmEnabled = YesToTrue(sAlarmParameter[1]);
        if (alarmEnabled != "")
        {
            subAlarmNode.SetAttribute("Enabled", alarmEnabled);
        }
        else
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[1] + ") Error: limit alarm enabled property");
            m_Errors++;
            return;
        }

        subAlarmNode.SetAttribute("Message", sAlarmParameter[2]);

        // An empty severity becomes "0". This writes into the caller's array, which
        // LimitAlarmCreate refills before each use.
        if (sAlarmParameter[3] == "")
        { sAlarmParameter[3] = "0"; }
        subAlarmNode.SetAttribute("Severity", sAlarmParameter[3]);

        // Unlike Enabled, an unreadable acknowledge flag falls back to false without an error.
        string alarmAckRequired = YesToTrue(sAlarmParameter[4]);
        if (alarmAckRequired == "")
        {
            alarmAckRequired = OPCS_KEY_FALSE;
        }
        subAlarmNode.SetAttribute("AcknowledgeRequired", alarmAckRequired);
    }

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Create XML node with limit alarm definition structure.
    /// </summary>
    /// <param name="sOpcParameter">Limit alarm parameter loaded from CSV file.</param>
    ///------------------------------------------------------------------------------
    private void LimitAlarmCreate(string[] sOpcParameter)
    {
		XmlElement baseAlarmnode = Parser.XmlDoc.CreateElement("Base");
        baseAlarmnode.SetAttribute("Name", sOpcParameter[1]);
        baseAlarmnode.SetAttribute("UpdateRate", sOpcParameter[3]);


		// One five-slot array is reused for every sub-alarm, in the order value, enabled, message,
		// severity, acknowledge. The columns run from HiHi to LoLo: limits in 4 to 7, enabled
		// flags in 8 to 11, message and severity pairs in 12 to 19, and acknowledge flags in 20 to
		// 23. Example for LoLo: value 7, enabled 11, message 18, severity 19, acknowledge 23.
		XmlElement loLoAlarmnode = Parser.XmlDoc.CreateElement("LoLo");
        string[] subAlarmParameter = new string[5];
        subAlarmParameter[0] = sOpcParameter[7];
        subAlarmParameter[1] = sOpcParameter[11];
        subAlarmParameter[2] = sOpcParameter[18];
        subAlarmParameter[3] = sOpcParameter[19];
        subAlarmParameter[4] = sOpcParameter[23];
        SubLimitAlarmCreate(loLoAlarmnode, subAlarmParameter);

		XmlElement loAlarmnode = Parser.XmlDoc.CreateElement("Lo");
        subAlarmParameter[0] = sOpcParameter[6];
        subAlarmParameter[1] = sOpcParameter[10];
        subAlarmParameter[2] = sOpcParameter[16];
        subAlarmParameter[3] = sOpcParameter[17];
        subAlarmParameter[4] = sOpcParameter[22];
        SubLimitAlarmCreate(loAlarmnode, subAlarmParameter);

		XmlElement hiAlarmnode = Parser.XmlDoc.CreateElement("Hi");
        subAlarmParameter[0] = sOpcParameter[5];
        subAlarmParameter[1] = sOpcParameter[9];
        subAlarmParameter[2] = sOpcParameter[14];
        subAlarmParameter[3] = sOpcParameter[15];
        subAlarmParameter[4] = sOpcParameter[21];
        SubLimitAlarmCreate(hiAlarmnode, subAlarmParameter);

		XmlElement hiHiAlarmnode = Parser.XmlDoc.CreateElement("HiHi");
        subAlarmParameter[0] = sOpcParameter[4];
        subAlarmParameter[1] = sOpcParameter[8];
        subAlarmParameter[2] = sOpcParameter[12];
        subAlarmParameter[3] = sOpcParameter[13];
        subAlarmParameter[4] = sOpcParameter[20];
        SubLimitAlarmCreate(hiHiAlarmnode, subAlarmParameter);

		// ReturnToNormal has no value or severity column. Its empty slots give no Value attribute,
		// Severity "0" and AcknowledgeRequired false, while enabled and message come from columns
		// 24 and 25.
		XmlElement RTNAlarmnode = Parser.XmlDoc.CreateElement("ReturnToNormal");
        subAlarmParameter[0] = "";
        subAlarmParameter[1] = sOpcParameter[24];
        subAlarmParameter[2] = sOpcParameter[25];
        subAlarmParameter[3] = "";
        subAlarmParameter[4] = "";
        SubLimitAlarmCreate(RTNAlarmnode, subAlarmParameter);


		// Column 2 is the deadband; column 3, the update rate, was set on Base.
		XmlElement deadbandAlarmnode = Parser.XmlDoc.CreateElement("Deadband");
        deadbandAlarmnode.SetAttribute("Value", sOpcParameter[2]);
        

		// The children keep the order Base, LoLo, Lo, Hi, HiHi, ReturnToNormal, Deadband.
		XmlElement limitAlarmNode = Parser.XmlDoc.CreateElement("Alarm");
        limitAlarmNode.AppendChild(baseAlarmnode);

        limitAlarmNode.AppendChild(loLoAlarmnode);
        limitAlarmNode.AppendChild(loAlarmnode);
        limitAlarmNode.AppendChild(hiAlarmnode);
        limitAlarmNode.AppendChild(hiHiAlarmnode);
        limitAlarmNode.AppendChild(RTNAlarmnode);
        limitAlarmNode.AppendChild(deadbandAlarmnode);

        Parser.ParentLimitAlarmsNode.AppendChild(limitAlarmNode);
    }


    ///------------------------------------------------------------------------------
    /// <summary>
    /// Forms the OPCS PVI Connections section
    /// </summary>
    /// <param name="OpcParameter">Connection parameters from CSV file</param>
    ///------------------------------------------------------------------------------
    private void PviCreate(string[] sConnectParameter)
    {
        // PVI name
        string sPviName = "";
		XmlElement PviNode = Parser.XmlDoc.CreateElement("Connection");

        // A connection row without a name leaves the element without a Name attribute, which the
        // duplicate checks read as null.
        if (sConnectParameter[1].Length != 0)
        {
            // The name is always "@/Pvi" whenever column 1 is non-empty, whatever that column
            // holds. This is the same root that ConnectionCreate names start with.
            sPviName = "@/Pvi";
            PviNode.SetAttribute("Name", sPviName);
            PviNode.SetAttribute("Type", PviProcessObjectDomParser.dictPviTypes[PviProcessObject.PviTypes.POBJ_PVI]);
        }
        PviNode.SetAttribute("ObjectDescriptor", "");


        string pviInitParam = "";
        // InitParam is column 4 followed by IP= and PN= parts from columns 5 and 6 when column 3
        // is Yes. It is set on the shared connections parent, not on this element, so each PVI
        // connection row that passes the checks overwrites it and the last such row's value stays.
        if (sConnectParameter[4].Length != 0)
        {
            pviInitParam += sConnectParameter[4];
        }

        // Example: column 4 "A=1", column 3 Yes, column 5 empty and column 6 "11160" give "A=1
        // PN=11160". With column 4 empty, Trim removes the leading space.
        if (sConnectParameter[3] == CSV_KEY_YES)
        {
            if (sConnectParameter[5].Length != 0)
            {
                pviInitParam += " IP=" + sConnectParameter[5];
            }
            if (sConnectParameter[6].Length != 0)
            {
                pviInitParam += " PN=" + sConnectParameter[6];
            }
        }
        else if (sConnectParameter[3] != CSV_KEY_NO)
        {
			Console.WriteLine(m_sSourceName + " (Ln: " + m_nLineNumber + " Col: " + m_anColumne[3] + ") Error: PVI connection RemoteConnect error");
            m_Errors++;
            return;
        }
        // PVI InitParam
        Parser.ParentConnectionsNode.SetAttribute("InitParam", pviInitParam.Trim());

        double value = 0;

        // PVI Timeout
        string pviTimeout = Double.TryParse(sConnectParameter[2], out value) ? sConnectParameter[2] : "0";
        // A non-numeric or empty column 2 is written as timeout "0". Like InitParam, this value
        // lives on the shared parent and is overwritten by each row.
        Parser.ParentConnectionsNode.SetAttribute("CommunicationTimeout", pviTimeout.Trim());

        bool same = false;

        // Connections are unique by name; a later row with the same name is dropped, so the first
        // one wins.
        foreach (XmlNode temp in Parser.ParentConnectionsNode.ChildNodes)
        {
            // A nameless row compares "" with each existing Name, and an element without a Name
            // gives null. So a nameless row is appended unless some element carries an empty Name.
            if (temp.Attributes["Name"]?.Value == sPviName)
            {
                same = true;
                break;
            }
        }
        if (!same)
        {
            Parser.ParentConnectionsNode.AppendChild(PviNode);
        }
    }

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Forms the OPCS Systems Connections section
    /// </summary>
    /// <param name="OpcParameter">Connection parameters from CSV file</param>
    ///------------------------------------------------------------------------------
    private void ConnectionCreate(string[] sConnectParameter, int iSection)
    {
        // PVI name
        string sPviName = "";
		XmlElement ConnectionNode = Parser.XmlDoc.CreateElement("Connection");

        // Create name
        if (sConnectParameter[1].Length != 0)
        {
            // Column 0 loses the communication-paths key and the backslash after it (21
            // characters, hence 22). The first path part is then skipped because the fixed "@/Pvi"
            // root takes its place. Example: @"\\Communication Paths\Pvi\Line\Station" with column
            // 1 "Cpu" gives "@/Pvi/Line/Station/Cpu".
            sPviName = "@/Pvi";     // Root name
            string[] asCpu = sConnectParameter[0].Remove(0, 22).Split('\\');  // Cut current path on parts

            for (int i = 1; i < asCpu.GetLength(0); i++)        // Create current name
                sPviName += "/" + asCpu[i];

            sPviName = sPviName + "/" + sConnectParameter[1];
            ConnectionNode.SetAttribute("Name", sPviName);
        }

        // PviType
        if (sConnectParameter[4] != "" )
        {
            // Column 4 is a number that is cast to PviTypes and looked up in the parser's type
            // table. An empty column leaves out the Type attribute.
            ConnectionNode.SetAttribute("Type", PviProcessObjectDomParser.dictPviTypes[(PviProcessObject.PviTypes)Convert.ToInt32(sConnectParameter[4])]);
        }
        
        // Descriptor

        string strDescriptor = sConnectParameter[3];
        // A quoted CD="..." descriptor is unwrapped, stripped of every "/SP= ", trimmed and
        // wrapped again. Example: CD=" /CN=abc /SP= " becomes CD="/CN=abc". The prefix test
        // ignores case, but the new prefix is always upper-case CD.
        if((strDescriptor.ToUpper().StartsWith("CD=\"")) && (strDescriptor.EndsWith("\"")))
        {
            strDescriptor = strDescriptor.Substring(4); 
            strDescriptor = strDescriptor.Substring(0, strDescriptor.Length - 1);

			if(strDescriptor.Contains("/SP= "))
			{
				strDescriptor = strDescriptor.Replace("/SP= ", "");
			}
			
			strDescriptor = "CD=\"" + strDescriptor.Trim() + "\"";
        }

        // Lines and Tasks descriptors lose all double quotes; for example, CD="/CN=abc" becomes
        // CD=/CN=abc.
        if (iSection == (int)eSections.Lines || iSection == (int)eSections.Tasks)
        {
            strDescriptor = strDescriptor.Replace("\"", "");
        }


        // A station without a descriptor gets CD="/CN=<column 1> ". The later Trim only touches
        // the ends, so the space before the closing quote stays.
        if ((iSection == (int)eSections.Stations) && strDescriptor == "")
        {
            strDescriptor = "CD=\"/CN=%name% \"".Replace("%name%", sConnectParameter[1]);
        }

        ConnectionNode.SetAttribute("ObjectDescriptor", strDescriptor.Trim());

        bool same = false;

        // As in PviCreate, the first connection with a given name wins. PVI and system connections
        // share one parent, so a name repeated in another section is dropped as well.
        foreach ( XmlNode temp in Parser.ParentConnectionsNode.ChildNodes)
        {
            if ( temp.Attributes["Name"]?.Value == sPviName)
                { 
                    same = true;
                    break;
                }
        }
		if (!same)
		{
			Parser.ParentConnectionsNode.AppendChild(ConnectionNode);
		}
    }

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Adds a conversion to the register, if it is a linear conversion.
    /// This function will be called when converting the CSV-File to XML-File.
    /// </summary>
    /// <param name="sConversionParameter">Parameters of a conversion.</param>
    ///------------------------------------------------------------------------------
    private void ConversionCreate(string[] sConversionParameter)
    {
        // Only linear conversions can be applied to PVI.
        // (PVI supports only linear conversion, because this is according to the OPC spec)
        if (
                (sConversionParameter[2].ToLower() != "linear") ||
                (sConversionParameter[7].ToLower() != "clamp on eu")
            )
        {
            // A skipped conversion is never registered, so CsvRead later replaces any tag that
            // names it with a warning comment.
            return;
        }

        // Conversion names are dictionary keys, and Dictionary.Add throws ArgumentException when a
        // name repeats. Columns 3 to 6 are passed on in order; the type in column 2 and the clamp
        // mode in column 7 are only checked, without regard to case.
        m_Conversions.Add(
                            sConversionParameter[1],
                            new Conversion(
                                            sConversionParameter[3],
                                            sConversionParameter[4],
                                            sConversionParameter[5],
                                            sConversionParameter[6]
                                          )
                         );
    }

	// CSV file delimiter
	public char m_cCsvDelimiter = ',';

	// Columns structures
	private int[] m_anColumne = new int[52];


	///------------------------------------------------------------------------------
	/// <summary>
	/// Converts the CSV into OPCS file
	/// </summary>
	///------------------------------------------------------------------------------
	public void CsvRead()
	{
		// Only InvalidCastException is caught here; any other exception leaves CsvRead.
		try
		{
			string[] sLine = new string[52]; // parsed CSV line
			string sConsoleBackup = Console.Title;

			// Cut path off
			sConsoleBackup = sConsoleBackup.Substring(0, sConsoleBackup.LastIndexOf("/") + 1);

			// file error handling
			if (!File.Exists(m_sSourceName))
			{
				Console.WriteLine("source file not found: " + m_sSourceName);
				return;
			}
			Console.WriteLine("Converting '" + m_sSourceName + "'...");

			// read file
			StreamReader sr = new StreamReader(m_sSourceName, true); 

			int iSection = (int)eSections.Other;                     // current section

			// Name without extension
			string sTempTargetName = m_sSourceName.Substring(0, m_sSourceName.LastIndexOf("."));
			// Without -o, the target is the source path with its last extension replaced by .opcs;
			// for example, data.csv becomes data.opcs.
			if (String.IsNullOrEmpty(m_sTargetName))
			{
				// Set output file = input file
				m_sTargetName = sTempTargetName + ".opcs";
			}

			// Create XML parser
		    string sProjectName = "";

		    // Parser holds the XML document and the parent elements that every builder method
		    // appends to, so it must exist before any row is processed.
		    Parser = new BuildXmlDocParser(m_sTargetName, sProjectName, "", "", "");

			int nOpcTagsCounter = 0;
			// m_nLineNumber is incremented for every physical line before any skip, so error
			// messages give the 1-based line in the file.
			while (sr.Peek() >= 0)
			{       
				// read line of CSV file
				m_nLineNumber++;
				string sCsvLine = sr.ReadLine();

				// line exception
				if (sCsvLine.Length == 0)
				{
					continue;
				}
				// Header rows start with LocationPath, found at offset 1 when the first cell is
				// quoted. They are skipped in every section.
				if (sCsvLine.IndexOf(CSV_KEY_LOCATION_PATH) == 0 || sCsvLine.IndexOf(CSV_KEY_LOCATION_PATH) == 1)
				{
					continue;
				}



			// ---------------------- Section change?
			if (sCsvLine.IndexOf("#") == 0)
			{
                // A line starting with '#' names its section at offset 1, e.g. "#DataItems". An
                // unknown name selects Other, whose rows are ignored until the next '#' line. The
                // header line itself is never parsed as data.
                if (sCsvLine.IndexOf(eSections.DataItems.ToString()) == 1)
                    iSection = (int)eSections.DataItems;
                else if (sCsvLine.IndexOf(eSections.PviConnections.ToString()) == 1)
                    iSection = (int)eSections.PviConnections;
                else if (sCsvLine.IndexOf(eSections.Lines.ToString()) == 1)
                    iSection = (int)eSections.Lines;
                else if (sCsvLine.IndexOf(eSections.Devices.ToString()) == 1)
                    iSection = (int)eSections.Devices;
                else if (sCsvLine.IndexOf(eSections.Stations.ToString()) == 1)
                    iSection = (int)eSections.Stations;
                else if (sCsvLine.IndexOf(eSections.Cpus.ToString()) == 1)
                    iSection = (int)eSections.Cpus;
                else if (sCsvLine.IndexOf(eSections.Tasks.ToString()) == 1)
                    iSection = (int)eSections.Tasks;
                else if (sCsvLine.IndexOf(eSections.LimitAlarmDefinitions.ToString()) == 1)
                    iSection = (int)eSections.LimitAlarmDefinitions;
                else if (sCsvLine.IndexOf(eSections.DigitalAlarmDefinitions.ToString()) == 1)
                    iSection = (int)eSections.DigitalAlarmDefinitions;
                else if (sCsvLine.IndexOf(eSections.Conversions.ToString()) == 1)
                    iSection = (int)eSections.Conversions;
                else
                    iSection = (int)eSections.Other;
				continue;
			}
			// ---------------------- Parse CSV file
			if (iSection != (int)eSections.Other)
			{
				int i = 0;
				// m_anColumne records where each field starts in sCsvLine and supplies the Col
				// value in error messages; field 0 starts at 0.
				m_anColumne[0] = 0;

				// ASCII encoding gives one byte per character, so byte positions match character
				// positions in sCsvLine.
				byte[] asciiBytes = Encoding.ASCII.GetBytes(sCsvLine);
                int nQuotCount = 0;
                string Register = "";
                sLine = new string[52];
				for (int nByteCounter = asciiBytes.GetLowerBound(0); nByteCounter <= asciiBytes.GetUpperBound(0); nByteCounter++) // ascii, because of "Ä, Ü, Ö"!
				{
				    
                    // Quotes are counted per field, and a delimiter splits only after an even
                    // number of them. Delimiters inside a quoted cell therefore stay in the field.
                    if (asciiBytes[nByteCounter] == (Byte)'\"')
                    {
                      nQuotCount++;
                    }

                    if (asciiBytes[nByteCounter] == (Byte)m_cCsvDelimiter && nQuotCount%2==0)
                    {
                      // Field i starts one past the first delimiter at or after the start of field
                      // i-1. Example: in "a,bb,c", the second comma closes field 1 and gives
                      // m_anColumne[1] = 2.
                      if(i>0)
                        m_anColumne[i] = sCsvLine.IndexOf(m_cCsvDelimiter, m_anColumne[i-1])+1;

                      // Surrounding quotes are stripped and doubled quotes collapsed. Example: the
                      // cell "x,""y""" becomes x,"y".
                      if(Register.IndexOf("\"")==0 && Register.LastIndexOf("\"")==(Register.Length-1))
                        Register = Register.Substring(1, Register.Length-2);

                      Register = Register.Replace("\"\"", "\"");
                      sLine[i] = Register;
                      i++;
                      Register = "";
                      nQuotCount = 0;
                    }
                    else
                    {
				      Register += Char.ConvertFromUtf32((Int32)asciiBytes[nByteCounter]);
                    }
				}

                // Last element.
                if (Register != "" && nQuotCount % 2 == 0)
                {
                  // The last field has no delimiter after it and is stored here. An empty last
                  // field, or one with an odd quote count, is not stored and ends up as "" in the
                  // loop below.
                  if(Register.IndexOf("\"")==0 && Register.LastIndexOf("\"")==(Register.Length-1))
                        Register = Register.Substring(1, Register.Length-2);
                  
                  Register = Register.Replace("\"\"", "\"");
                  sLine[i] = Register;
                  i++;
                  Register = "";
                  nQuotCount = 0;
                }

                // Clean rest of the line.
                for( int nActCol = i; nActCol <= sLine.GetUpperBound(0); nActCol++ )
                {
                  // Every slot after the last field becomes "", so short rows read as empty
                  // columns rather than null, and builders can compare any column with "".
                  sLine[nActCol] = "";
                }

				// OPC tag section
				if (iSection == (int)eSections.DataItems && sLine[0].IndexOf(CSV_KEY_ADDRESS_SPACE) == 0)
				{
				  // write OPC Item to xml
				  ItemCreate(sLine);
				  // NrOfTags counts every row handed to ItemCreate, including rows that reported
				  // errors.
				  nOpcTagsCounter++;
				}

				// Digital alarm definitions section
				if (iSection == (int)eSections.DigitalAlarmDefinitions && sLine[0].IndexOf(CSV_KEY_ALARM_DEFINITIONS) == 0)
				{
					// Alarm definition rows must start with the alarm-definitions key in column 0;
					// other rows in these sections are ignored.
					DigitalAlarmCreate(sLine);
				}

				// Limit alarm definitions section
				if (iSection == (int)eSections.LimitAlarmDefinitions && sLine[0].IndexOf(CSV_KEY_ALARM_DEFINITIONS) == 0)
				{
                    LimitAlarmCreate(sLine);
				}

				// Pvi connections section
				if (iSection == (int)eSections.PviConnections && sLine[0].IndexOf(CSV_KEY_COMMUNICATION_PATHS) == 0)
				{
					PviCreate(sLine);
				}

				//Lines,Devices,Stations,Cpus section
				if (iSection == (int)eSections.Lines || 
					iSection == (int)eSections.Devices || 
					iSection == (int)eSections.Stations || 
					iSection == (int)eSections.Cpus || 
					iSection == (int)eSections.Tasks)
				{
					// Lines, Devices, Stations, Cpus and Tasks rows all become Connection
					// elements. iSection is passed on because descriptor handling differs for
					// Lines, Tasks and Stations.
					if (sLine[0].IndexOf(CSV_KEY_COMMUNICATION_PATHS) == 0)
					{
						ConnectionCreate(sLine, iSection);
					}
				}

                // Conversions section
                if (iSection == (int)eSections.Conversions && sLine[0].IndexOf(CSV_KEY_CONVERSIONS) == 0)
                {
                    ConversionCreate(sLine);
                    continue;
                }
            }
			}

			// This is set after the loop so that it covers every DataItems row.
			Parser.ServerConfigNode.SetAttribute("NrOfTags", nOpcTagsCounter.ToString());

			// Queued tags are resolved only now, once every Conversions row has been registered.
			if (m_ConversionTags.Count > 0)
			{
				while (m_ConversionTags.Count > 0)
				{
					Tuple<string, XmlElement> conversionTag = m_ConversionTags.Dequeue();
					if (!m_Conversions.ContainsKey(conversionTag.Item1))
					{
						// A tag that names an unregistered conversion is replaced in the document
						// by an XML comment holding the warning and the element's markup, so it no
						// longer appears as a live element in the output.
						string message = "Warning: OPC Tag '" + conversionTag.Item2.Attributes["Name"].Value + "' uses unsupported conversion '" + conversionTag.Item1 + "', it will be skipped.";
						Console.WriteLine(message);

						XmlComment comment = Parser.XmlDoc.CreateComment(message + Environment.NewLine + conversionTag.Item2.OuterXml + Environment.NewLine);
						conversionTag.Item2.ParentNode.ReplaceChild(comment, conversionTag.Item2);
					}
					else
					{
						// Only the PVI child gets the conversion text appended to its
						// LinkDescriptor. The argument passed to ToString depends on whether the
						// descriptor has a float VT, tested without regard to case.
						foreach (XmlNode childNode in conversionTag.Item2.ChildNodes)
						{
							if (childNode.Name == "PVI")
							{
								string linkDescriptor = childNode.Attributes["LinkDescriptor"].Value;
                                // In contrary to the PVI SDM documentation the VT=f32 is NOT always preferred.
                                // VT=u8 with LP=f32! is working, while VT=f32 (without a conversion) is not working.
                                if (linkDescriptor.ToLower().Contains("vt=f32") || linkDescriptor.ToLower().Contains("vt=f64"))
                                {
                                    childNode.Attributes["LinkDescriptor"].Value = linkDescriptor += " " + m_Conversions[conversionTag.Item1].ToString(true);
                                }
                                else 
                                {
                                    childNode.Attributes["LinkDescriptor"].Value = linkDescriptor += " " + m_Conversions[conversionTag.Item1].ToString(false);
                                }
							}
						}
					}
				}
			}

			// The file is written once, after the loop and the conversion pass, even when errors
			// were reported.
			Parser.XmlDoc.Save(m_sTargetName);
		}
		catch (InvalidCastException e)
		{
			Console.Write(e.Message);
		}
	}

	/// <summary>
	/// Set by ArgsRead from args[0] and read by CsvRead.
	/// </summary>
	public string m_sSourceName;	// CSV filename
	public string m_sTargetName;    // output OPCS filename
	/// <summary>
	/// false means WIN, the default, and true means SG4; ItemCreate chooses between PVI and PV
	/// elements on this flag.
	/// </summary>
	public bool m_sConfigType;      // WIN/SG4
	private int m_nLineNumber;      // index of current row for console output
	/// <summary>
	/// Errors do not stop the conversion; each one only adds one here.
	/// </summary>
	public int m_Errors;            // error values

	// XML document builder for the OPCS file
	private BuildXmlDocParser Parser;
    
    ///------------------------------------------------------------------------------
    /// <summary>
    /// Reads the command line arguments
    /// </summary>
    /// <param name="args">Command line arguments</param>
    /// <returns>false if the arguments are invalid</returns>
    ///------------------------------------------------------------------------------
	public bool ArgsRead(string[] args)
	{
		// At least three arguments are required, so a source alone, or a source with only -h,
		// leads to the usage text. args[0] is always taken as the source.
		if (args.Length > 2)
		{
			m_sSourceName = args[0];            // read input filename
		}
		else
		{
			return false;
		}

		// The scan starts at index 0 and reads the value after each option; unknown tokens,
		// including -h, are ignored.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "-o")
			{
				m_sTargetName = args[i + 1];
			}
			else if (args[i] == "-t")
			{
				if (args[i + 1] == "WIN")
				{
					m_sConfigType = false;
				}
				else if (args[i + 1] == "SG4")
				{
					m_sConfigType = true;
				}
				else
				{
					return false;
				}
			}
			else if (args[i] == "-d")
			{
				// The delimiter must be exactly one character, e.g. -d ;.
				if (args.Length > i + 1 && args[i + 1].Length == 1)
				{
					m_cCsvDelimiter = Convert.ToChar(args[i + 1]);
				}
				else
				{
					return false;
				}
			}
		}
		return true;
	}

	///------------------------------------------------------------------------------
	/// <summary>
	/// Converter main
	/// </summary>
	///------------------------------------------------------------------------------
    static void Main(string[] args)
	{
        // FillDictionary must run before CsvRead because PviNodeCreate looks up VT codes in
        // dicDataTypes.
        FillDictionary();
        OpcConverter conv = new OpcConverter();
		if (conv.ArgsRead(args))
        {
            conv.CsvRead();
            return;
        }

		Console.WriteLine("Usage: VALVINOR.OPC.Converter.exe source_file.csv ...");
		Console.WriteLine("Options:");
		Console.WriteLine("-h                          Displays this information");
        Console.WriteLine("-t WIN | SG4                Type of Configuration");
		Console.WriteLine("-o <filename.opcs>          Path to output file");
		Console.WriteLine("-d <delimiter-character>    Use a special delimiter character");
    }

    /// All OPC Server types and their adequate data types in the PVI connection.
    private static Dictionary<string, string> dicDataTypes;

    ///------------------------------------------------------------------------------
    /// <summary>
    /// Fills the OPC Server type to PVI data type table
    /// </summary>
    ///------------------------------------------------------------------------------
    private static void  FillDictionary()
    {
        // Keys are matched case-sensitively against column 13 of a DataItems row; the values are
        // the VT codes written into PVI descriptors.
        dicDataTypes = new Dictionary<string, string>();
        dicDataTypes.Add("BOOLEAN", "boolean");
        dicDataTypes.Add("INT8", "i8");
        dicDataTypes.Add("INT16", "i16");
        dicDataTypes.Add("INT32", "i32");
        dicDataTypes.Add("UINT8", "u8"); 
        dicDataTypes.Add("UINT16", "u16"); 
        dicDataTypes.Add("UINT32", "u32"); 
        dicDataTypes.Add("TIME", "time");
        dicDataTypes.Add("DT", "dt");
        dicDataTypes.Add("FLOAT32", "f32");
        dicDataTypes.Add("FLOAT64", "f64");
        dicDataTypes.Add("STRING", "string");
        dicDataTypes.Add("DATA", "data");
        dicDataTypes.Add("STRUCT", "struct");
    }

	// Conversions lookup table which will be accessed by the following tags when required 
	private Queue<Tuple<string, XmlElement>> m_ConversionTags = new Queue<Tuple<string, XmlElement>>();
    /// <summary>
    /// Registered conversions by name, filled by ConversionCreate and read by CsvRead after the
    /// whole file. m_ConversionTags holds pairs of conversion name and branch element that wait for
    /// this table.
    /// </summary>
    private Dictionary<string, Conversion> m_Conversions = new Dictionary<string, Conversion>();

    /// <summary>
    /// The names must match the header text after '#' exactly, because CsvRead compares against
    /// ToString(). Other covers unknown headers and any rows before the first header.
    /// </summary>
    private enum eSections { DataItems, PviConnections, Lines, Devices, Stations, Cpus, Tasks, LimitAlarmDefinitions, DigitalAlarmDefinitions, Conversions, Other };

    public const char CSV_DEFAULT_DELIMITER = ',';
    public const string CSV_KEY_YES = "Yes";
    public const string CSV_KEY_NO = "No";
    /// <summary>
    /// These are the only value texts that DigitalAlarmCreate accepts for the alarm value column.
    /// </summary>
    public const string CSV_KEY_TRUE_1 = "True (1)";
    public const string CSV_KEY_FALSE_0 = "False (0)";

    public const string CSV_KEY_LOCATION_PATH = "LocationPath";
    /// <summary>
    /// These row keys are matched at the start of column 0. CSV_KEY_ADDRESS_SPACE is 15 characters
    /// and CSV_KEY_COMMUNICATION_PATHS 21, which is why path prefixes are cut with 16 and 22.
    /// </summary>
    public const string CSV_KEY_ADDRESS_SPACE = @"\\Address Space";
    public const string CSV_KEY_ALARM_DEFINITIONS = @"\\Alarm Definitions";
    public const string CSV_KEY_COMMUNICATION_PATHS = @"\\Communication Paths";
    public const string CSV_KEY_CONVERSIONS = @"\\Conversions";

    public const String OPCS_KEY_READ = "read";
    public const String OPCS_KEY_WRITE = "write";
    public const String OPCS_KEY_READ_WRITE = "read/write";
    public const String OPCS_KEY_NO_ACCESS = "No access";
    public const String OPCS_KEY_TRUE = "true";
    public const String OPCS_KEY_FALSE = "false";
    public const String OPCS_KEY_LIMIT = "Limit";
    public const String OPCS_KEY_DIGITAL = "Digital";
    public const String OPCS_KEY_PVI = "Pvi";
}
}
