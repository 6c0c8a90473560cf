/*
 * Turns custom properties of OPC tags into XML elements and reads them back, and converts tag data
 * types between enum values and text using the name table in OpcTagDomParser. The static
 * AddToXmlDocument overloads gather properties under a CustomProperties element. Full form writes
 * type, default value, global flag and description, and SaveToXmlFile uses it for a standalone
 * file. Compact form writes only name and current value, for embedding inside a tag element.
 * AddToBuildXmlDocument writes a variant with the server type name and a Global or Local scope.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using MIVEZA.Files;
using VALVINOR.OPC.Declaration.Model.Tags;
using VALVINOR.OPC.Declaration.Model.Mapping;

namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags
{
    #region VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags.OpcTagCustomPropertyDomParser
    /// <summary>
    /// Static members do the list and build serialization; an instance only serves the private
    /// helpers, which read and write the one wrapped property.
    /// </summary>
    public class OpcTagCustomPropertyDomParser
    {
        /// <summary>
        /// Scope attribute values written by AddToBuildXmlDocument for a global and a non-global
        /// property; the full standalone form writes lowercase true or false in a Global attribute
        /// instead.
        /// </summary>
        public static string TXT_CustomProperty_Global = "Global";
        public static string TXT_CustomProperty_Local = "Local";

        /// <summary>
        /// Property that AddCustomPropertyData reads and FillCustomPropertyData overwrites
        /// attribute by attribute.
        /// </summary>
        private OpcTagCustomProperty opcTagCustomProperty = null;

        public OpcTagCustomPropertyDomParser(OpcTagCustomProperty aCustomProperty)
        {
            opcTagCustomProperty = aCustomProperty;
        }

        #region Static

        /// <summary>
        /// Null and empty give NO_DATATYPE without a lookup, and an unmatched name also yields
        /// NO_DATATYPE, so this never returns null despite the nullable type. The match is
        /// case-sensitive: "FLOAT32" gives FLOAT32, "float32" gives NO_DATATYPE.
        /// </summary>
        public static Nullable<OpcTag.OpcTagDataTypes> GetOpcDataTypeToLoad(String strValue)
        {
            if (strValue != null && !strValue.Equals(""))
            {
                return OpcTagDomParser.GetDataTypeToLoad(strValue);
            }
            else
            {
                return OpcTag.OpcTagDataTypes.NO_DATATYPE;
            }
        }

        /// <summary>
        /// A missing type is written as an empty string, which GetOpcDataTypeToLoad reads back as
        /// NO_DATATYPE rather than null.
        /// </summary>
        public static String GetOpcDataTypeToSave(Nullable<OpcTag.OpcTagDataTypes> opcDataType)
        {
            if (opcDataType != null)
            {
                return OpcTagDomParser.GetDataTypeToSave(opcDataType.Value);
            }
            else
            {
                return "";
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Type is left out entirely when the property has no data type; the default value goes
        /// under the Value attribute.
        /// </summary>
        private void AddCustomPropertyData(XmlDocument xmlDoc, XmlElement tagObjectTitleNode)
        {
            XmlElement titleNode = xmlDoc.CreateElement("CustomProperty");
            XmlNode parentNode = tagObjectTitleNode.AppendChild(titleNode);
            (parentNode as XmlElement).SetAttribute("Name", opcTagCustomProperty.Name);
            (parentNode as XmlElement).SetAttribute("Description", opcTagCustomProperty.Description);
            if (opcTagCustomProperty.DataType != null)
            {
                (parentNode as XmlElement).SetAttribute("Type", OpcTagDomParser.GetDataTypeToSave(opcTagCustomProperty.DataType.Value));
            }
            (parentNode as XmlElement).SetAttribute("Value", opcTagCustomProperty.DefaultValue);
        }


        /// <summary>
        /// Unknown attribute names are ignored and absent ones leave the current values in place;
        /// Type text goes through GetDataTypeToLoad, so an unrecognised name becomes NO_DATATYPE.
        /// </summary>
        private void FillCustomPropertyData(XmlElement xmlElementNode)
        {
            String key = "";
            String value = "";
            foreach (XmlNode node in xmlElementNode.Attributes)
            {
                key = (node as XmlAttribute).Name;
                value = (node as XmlAttribute).InnerText;

                if (key.Equals("Name"))
                {
                    opcTagCustomProperty.Name = value;
                }

                else if (key.Equals("Description"))
                {
                    opcTagCustomProperty.Description = value;
                }

                else if (key.Equals("Type"))
                {
                    opcTagCustomProperty.DataType = OpcTagDomParser.GetDataTypeToLoad(value);
                }

                else if (key.Equals("Value"))
                {
                    opcTagCustomProperty.DefaultValue = value;
                }
            }
        }

        // ////////////////////////// SAVE/LOAD XML FILES METHODS //////////////////////////

        #region Save/Load XML Files

        public static bool SaveToXmlFile(List<OpcTagCustomProperty> properties, String path)
        {
            // Passing a null title node makes AddToXmlDocument append its container straight to
            // the document, so CustomProperties becomes the root element. Returns false when any
            // exception is raised, including from the encryption helpers.
            XmlDocument xmlDoc = new XmlDocument();
            String version = "1.0";
            String encoding = "utf-8";

            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration(version, encoding, null); // standalone ["yes" | "no"]
            xmlDoc.AppendChild(xmldecl);
            AddToXmlDocument(properties, null, xmlDoc, false);
            try
            {
                // For an already encrypted target the password is fetched before Save overwrites
                // the file, and the newly written plain XML is then encrypted again with that same
                // password.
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
                return true;
            }
            catch (XmlException exc)
            {
                exc.ToString();
                return false;
            }
            catch (Exception e)
            {
                e.ToString();
                return false;
            }
        }

        /// <summary>
        /// Appends one child per property, so the result equals properties.Count. Without a title
        /// node the container is attached to the document even when empty; under a title node it is
        /// attached only when something was added, so a tag without properties gets no empty
        /// element. The tag parser adds this count to its optional-value total.
        /// </summary>
        public static int AddToXmlDocument(List<OpcTagCustomProperty> properties, XmlElement titleNode, XmlDocument xmlDoc, Boolean compact)
        {
            int numberAddedTags = 0;
            XmlElement backupTagsTitleNode = xmlDoc.CreateElement("CustomProperties");
            foreach (OpcTagCustomProperty prop in properties)
            {
                OpcTagCustomPropertyDomParser.AddToXmlDocument(prop, xmlDoc, backupTagsTitleNode, compact);
                numberAddedTags++;
            }

            if (titleNode == null)
            {
                xmlDoc.AppendChild(backupTagsTitleNode);
            }
            else
            {
                if (numberAddedTags > 0)
                {
                    titleNode.AppendChild(backupTagsTitleNode);
                }
            }
            return numberAddedTags;
        }

        public static void AddToXmlDocument(OpcTagCustomProperty prop, XmlDocument xmlDoc, XmlNode xParentProps, Boolean compact)
        {
            AddToXmlDocument(prop, xmlDoc, xParentProps, compact, "CustomProperty");
        }

        /// <summary>
        /// Compact form writes only Name and the current value; full form writes Type,
        /// DefaultValue, Global as lowercase true or false, and Description.
        /// </summary>
        public static void AddToXmlDocument(OpcTagCustomProperty prop, XmlDocument xmlDoc, XmlNode xParentProps, Boolean compact, String titleNodeKey)
        {
            // Write the <CustomProperty> element
            XmlElement xCustomProp = xmlDoc.CreateElement(titleNodeKey);
            xParentProps.AppendChild(xCustomProp);

            // Attributes
            xCustomProp.SetAttribute("Name", prop.Name);

            if (compact)
            {
                xCustomProp.SetAttribute("Value", prop.CurrValue);
            }
            else
            {
                xCustomProp.SetAttribute("Type", OpcTagCustomPropertyDomParser.GetOpcDataTypeToSave(prop.DataType));
                xCustomProp.SetAttribute("DefaultValue", prop.DefaultValue);
                String global = (prop.Global) ? "true" : "false";
                xCustomProp.SetAttribute("Global", global);
                xCustomProp.SetAttribute("Description", prop.Description);
            }
        }

        /// <summary>
        /// Full mode names the element CustomPropertyTemplate, takes Type from
        /// CalculateOpcTypeForServer's server type name and puts the default value under Value.
        /// </summary>
        public static void AddToBuildXmlDocument(OpcTagCustomProperty prop, XmlDocument xmlDoc, XmlNode xParentProps, Boolean compact)
        {
            String xmlElementTitle = "";
            if (compact)
            {
                xmlElementTitle = "CustomProperty";
            }
            else
            {
                xmlElementTitle = "CustomPropertyTemplate";
            }

            // Write the <CustomProperty> element
            XmlElement xCustomProp = xmlDoc.CreateElement(xmlElementTitle);
            xParentProps.AppendChild(xCustomProp);

            // Attributes
            xCustomProp.SetAttribute("Name", prop.Name);

            if (compact)
            {
                xCustomProp.SetAttribute("Value", prop.CurrValue);
            }
            else
            {
                xCustomProp.SetAttribute("Type", GetOpcsCustomPropertyDataTypeAsString(prop));
                xCustomProp.SetAttribute("Value", prop.DefaultValue);
                String global = (prop.Global) ? OpcTagCustomPropertyDomParser.TXT_CustomProperty_Global : OpcTagCustomPropertyDomParser.TXT_CustomProperty_Local;
                xCustomProp.SetAttribute("Scope", global);
                xCustomProp.SetAttribute("Description", prop.Description);
            }
        }

        #endregion

        #region Checks

        /// <summary>
        /// Returns true when the name has a character outside printable ASCII 32 to 126 (for
        /// example tab) or one of . : &lt; &amp; ^; the scan stops at the first one. "Pump_1" gives
        /// false, "Temp.Max" gives true, and an empty name gives false.
        /// </summary>
        public static Boolean ContainsCustomPropertyNameInvalidCharacters(String propertyName)
        {
            Boolean isValid = true;
            foreach (char c in propertyName)
            {
                if (c >= 32 && c <= 126)
                {
                    switch (c)
                    {
                        case '.':       // point                    46
                        case ':':       // colon                    58
                        case '<':       // left angle bracket       60
                        case '&':       // ampersand                38
                        case '^':       // caret                    94
                            isValid = false;
                            break;
                    }

                    // The switch's break only leaves the switch, so this break ends the scan.
                    if (!isValid)
                    {
                        break;
                    }
                }
                else
                {
                    isValid = false;
                    break;
                }
            }
            // isValid tracks validity, so it is negated to report whether invalid characters were
            // found.
            return !isValid;
        }

        #endregion

        #region Util

        /// <summary>
        /// A null type and any unlisted type, such as NO_DATATYPE, give VT_UNKNOWN. DATE shares
        /// VT_UI4 with UINT32, and DATA and STRUCT both become the bitwise OR of VT_ARRAY and
        /// VT_UI1.
        /// </summary>
        private static OpcTagObject.Types CalculateOpcTypeForServer(OpcTagCustomProperty custProp)
        {
            OpcTagObject.Types opcType = OpcTagObject.Types.VT_UNKNOWN;
            if (custProp.DataType == null)
            {
                return OpcTagObject.Types.VT_UNKNOWN;
            }
            else
            {
                switch (custProp.DataType.Value)
                {
                    case OpcTag.OpcTagDataTypes.BOOLEAN: opcType = OpcTagObject.Types.VT_BOOL; break;
                    case OpcTag.OpcTagDataTypes.INT8: opcType = OpcTagObject.Types.VT_I1; break;
                    case OpcTag.OpcTagDataTypes.INT16: opcType = OpcTagObject.Types.VT_I2; break;
                    case OpcTag.OpcTagDataTypes.INT32: opcType = OpcTagObject.Types.VT_I4; break;
                    case OpcTag.OpcTagDataTypes.UINT8: opcType = OpcTagObject.Types.VT_UI1; break;
                    case OpcTag.OpcTagDataTypes.UINT16: opcType = OpcTagObject.Types.VT_UI2; break;
                    case OpcTag.OpcTagDataTypes.UINT32: opcType = OpcTagObject.Types.VT_UI4; break;
                    case OpcTag.OpcTagDataTypes.DATE: opcType = OpcTagObject.Types.VT_UI4; break;
                    case OpcTag.OpcTagDataTypes.FLOAT32: opcType = OpcTagObject.Types.VT_R4; break;
                    case OpcTag.OpcTagDataTypes.FLOAT64: opcType = OpcTagObject.Types.VT_R8; break;
                    case OpcTag.OpcTagDataTypes.STRING: opcType = OpcTagObject.Types.VT_BSTR; break;
                    case OpcTag.OpcTagDataTypes.DATA: opcType = (OpcTagObject.Types.VT_ARRAY | OpcTagObject.Types.VT_UI1); break;
                    case OpcTag.OpcTagDataTypes.STRUCT: opcType = (OpcTagObject.Types.VT_ARRAY | OpcTagObject.Types.VT_UI1); break;
                    default: opcType = OpcTagObject.Types.VT_UNKNOWN; break;
                }
                return opcType;
            }
        }

        private static String GetOpcsCustomPropertyDataTypeAsString(OpcTagCustomProperty custProp)
        {
            OpcTagObject.Types opcType = CalculateOpcTypeForServer(custProp);
            return OpcTagObject.GetOpcServerTypeAsString(opcType);
        }

        #endregion

        #endregion
    }
    #endregion
}
