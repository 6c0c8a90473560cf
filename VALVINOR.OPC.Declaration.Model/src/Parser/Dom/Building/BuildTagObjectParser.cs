/*
 * Turns an OPC tag and its tag object into XML under a given parent node. AddToXmlDocument first
 * splits the dotted tag name into nested Group elements that end in an Item. FillXmlTagElement
 * then appends to that Item an OPC child holding the tag's attributes, a mapping child chosen by
 * the object's configuration type, and an Alarm child when an alarm applies. A static dictionary,
 * shared by all calls, maps alarm types to the strings written in the alarm's Type attribute, and
 * GetAlarmType uses it to map them back.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using VALVINOR.OPC.Declaration.Model.Alarms;
using VALVINOR.OPC.Declaration.Model.Tags;
using VALVINOR.OPC.Declaration.Model.Mapping;

namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Building
{
    public class BuildTagObjectParser
    {
        #region Private fields

        /// <summary>
        /// Filled once in the static constructor with Digital and Limit only, so NoAlarmType has no
        /// entry.
        /// </summary>
        private static Dictionary<OpcAlarm.OpcAlarmTypes, string> dictAlarmTypes;

        #endregion

        #region Static constructor, methods

        static BuildTagObjectParser()
        {
            dictAlarmTypes = new Dictionary<OpcAlarm.OpcAlarmTypes, string>();
            dictAlarmTypes.Add(OpcAlarm.OpcAlarmTypes.Digital, "Digital");
            dictAlarmTypes.Add(OpcAlarm.OpcAlarmTypes.Limit, "Limit");
        }

        /// <summary>
        /// Reverse lookup that scans the dictionary values with ordinal, case-sensitive string
        /// equality. "Limit" gives Limit, while "limit", null or any unknown text falls through to
        /// NoAlarmType.
        /// </summary>
        public static OpcAlarm.OpcAlarmTypes GetAlarmType(string strAlarmTypeValue)
        {
            foreach (OpcAlarm.OpcAlarmTypes oatType in dictAlarmTypes.Keys)
            {
                if (dictAlarmTypes[oatType].Equals(strAlarmTypeValue))
                {
                    return oatType;
                }
            }

            return OpcAlarm.OpcAlarmTypes.NoAlarmType;
        }

        /// <summary>
        /// Uses a direct indexer lookup, so a type without an entry, such as NoAlarmType, throws
        /// KeyNotFoundException. FillXmlTagElement reaches AddAlarmData, and so this method, only
        /// after ruling that type out.
        /// </summary>
        public static string GetAlarmTypeAsString(OpcAlarm.OpcAlarmTypes opcAlarmType)
        {
            return dictAlarmTypes[opcAlarmType];
        }


        /// <summary>
        /// Recursively takes the part before the first dot as a Group element, reusing a child
        /// Group whose Name attribute matches and creating one otherwise, then recurses on the rest
        /// of the name. The last segment becomes a new Item, which is always appended even if a
        /// same-named Item already exists. For "A.B.C" under an empty parent this builds Group A,
        /// Group B inside it and Item C inside that, and returns Item C.
        /// </summary>
        public static XmlElement CreateSubBranches(XmlDocument xmlDoc, XmlNode parentNode, string name)
        {
            XmlNode xGroupTitleNode = null;
            string strGroupName = null;

            int dotPos = name.IndexOf(".");
            // A dot at position 0 is not a separator, so in "A..X" the part left after Group A
            // becomes a single Item named ".X".
            if (dotPos > 0)
            {
                strGroupName = name.Substring(0, name.IndexOf("."));
            }
            if (strGroupName != null)
            {
                // search subtree for this name
                XmlNodeList xNodeList = parentNode.ChildNodes;
                foreach (XmlNode xNode in xNodeList)
                {
                    // Only direct children that are Group elements are searched, so an Item with
                    // the same name never takes the place of a Group.
                    if (xNode.Name == "Group")
                    {
                        XmlAttribute xGroupNameAttr = xNode.Attributes["Name"];
                        if (xGroupNameAttr != null)
                            if (xGroupNameAttr.Value == strGroupName)
                            {
                                xGroupTitleNode = xNode;
                                break;
                            }
                    }
                }

                if (xGroupTitleNode == null)
                {
                    XmlElement xGroupEl = xmlDoc.CreateElement("Group");
                    xGroupEl.SetAttribute("Name", strGroupName);
                    xGroupTitleNode = parentNode.AppendChild(xGroupEl);
                }
                // parse the remaining name
                return CreateSubBranches(xmlDoc, xGroupTitleNode, name.Substring(name.IndexOf(".") + 1));
            }
            XmlElement xItemNodeElement = xmlDoc.CreateElement("Item");
            xItemNodeElement.SetAttribute("Name", name);
            xGroupTitleNode = parentNode.AppendChild(xItemNodeElement);
            return xItemNodeElement;
        }

        public static XmlElement AddToXmlDocument(OpcTag tag, OpcTagObject tagObject, string alarmName, OpcAlarm.OpcAlarmTypes alarmType,
                                                  string alarmLogicalPath, XmlDocument xmlDoc, XmlNode parentXmlNode)
        {

            // Passes null as the root folder, so the OPC Name attribute is just the tag object's
            // name.
            XmlElement xTagTitleNode = CreateSubBranches(xmlDoc, parentXmlNode, tagObject.Name);

            FillXmlTagElement(tag, tagObject, alarmName, alarmType, alarmLogicalPath, xmlDoc, xTagTitleNode, null);
            return xTagTitleNode;
        }

        public static XmlElement AddToXmlDocument(OpcTag tag, OpcTagObject tagObject, string alarmName, OpcAlarm.OpcAlarmTypes alarmType,
                                                  string alarmLogicalPath, XmlDocument xmlDoc, XmlNode parentXmlNode, string rootFolderName)
        {
            // The root folder becomes an extra leading group. With root "Plant" and name
            // "Line1.Temp" the path is Group Plant, Group Line1, Item Temp, and AddOpcData writes
            // "Plant.Line1.Temp" as the OPC Name.
            string nameAsInTagObject = string.IsNullOrEmpty(rootFolderName) ? tagObject.Name : rootFolderName + "." + tagObject.Name;
            XmlElement xTagTitleNode = CreateSubBranches(xmlDoc, parentXmlNode, nameAsInTagObject);

            FillXmlTagElement(tag, tagObject, alarmName, alarmType, alarmLogicalPath, xmlDoc, xTagTitleNode, rootFolderName);
            return xTagTitleNode;
        }

        private static void FillXmlTagElement(OpcTag tag, OpcTagObject tagObject, string alarmName, OpcAlarm.OpcAlarmTypes alarmType,
                                              string logicalPath, XmlDocument xmlDoc, XmlNode xTagTitleNode, string rootFolderName)
        {
            // Children are appended in this order: OPC first, then PVI data for AR or PV data for
            // SG4, with neither for other configuration types, then the alarm.
            AddOpcData(tag, tagObject, xmlDoc, xTagTitleNode, rootFolderName);
            if (tagObject.ConfigType == OpcTagObject.ConfigTypes.AR)
            {
                BuildPviObjectParser.AddPviData(tagObject, tag, xmlDoc, xTagTitleNode);
            }
            else if (tagObject.ConfigType == OpcTagObject.ConfigTypes.SG4)
            {
                BuildPviObjectParser.AddPvData(tagObject, tag, xmlDoc, xTagTitleNode);
            }

            // The alarm is written only when the tag has a non-empty alarm name and the type is
            // not NoAlarmType, which keeps GetAlarmTypeAsString from throwing.
            if (tag.AlarmName != null && !tag.AlarmName.Equals("") && alarmType != OpcAlarm.OpcAlarmTypes.NoAlarmType)
            {
                AddAlarmData(tag, tagObject, alarmName, alarmType, logicalPath, xmlDoc, xTagTitleNode);
            }
        }

        private static void AddOpcData(OpcTag tag, OpcTagObject opcTagObject, XmlDocument xmlDoc, XmlNode xTagTitleNode, string rootFolderName)
        {
            XmlElement xOpcDataTitleElement = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC);
            XmlNode xOpcDataTitleNode = xTagTitleNode.AppendChild(xOpcDataTitleElement);

            string nameAsInTagObject = !string.IsNullOrEmpty(rootFolderName) ? rootFolderName + "." + opcTagObject.Name : opcTagObject.Name;
            (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_NAME, nameAsInTagObject);
            string vtType = OpcTagObject.CalculateVtTagTypeAsString(tag);
            (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_TYPE, vtType);
            string strNumber;
            // Struct tags are always flagged with IsVector "true". The value placed in
            // ElementCount depends on whether the tag itself is a vector with at least one
            // element.
            if (tag.DataType == OpcTag.OpcTagDataTypes.STRUCT)
            {
                (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_IS_VECTOR, true.ToString().ToLower());
                // bytes count totally = length of a struct field * count of fields
                if (tag.TagFormatData.IsVector == true && tag.TagFormatData.ElementCount != null && tag.TagFormatData.ElementCount >= 1)
                {
                    // With LengthDataType 4 and ElementCount 10 this writes "40". Without a vector
                    // count, LengthDataType alone is written.
                    int? lenghtTotally = tag.LengthDataType * tag.TagFormatData.ElementCount;
                    strNumber = lenghtTotally.ToString();
                    (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_ELEMENT_COUNT, strNumber);
                }
                else
                {
                    (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_ELEMENT_COUNT, tag.LengthDataType.ToString());
                }
            }
            else
            {
                // For types other than struct, IsVector is written only when it has a value, as
                // "true" or "false".
                if (tag.TagFormatData.IsVector != null)
                    (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_IS_VECTOR, tag.TagFormatData.IsVector.ToString().ToLower());

                // A count of zero or less is raised to 1 and written back into the tag itself. A
                // null count compares false, stays null and is written as an empty attribute.
                if (tag.TagFormatData.ElementCount <= 0)
                {
                    tag.TagFormatData.ElementCount = 1;
                }
                (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_ELEMENT_COUNT, tag.TagFormatData.ElementCount.ToString());
            }
            // The array-element flag, not an address, is what is written under the ElementAddress
            // key.
            if ((tag.TagFormatData.IsArrayElement != null))
            {
                (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_ELEMENT_ADDRESS, tag.TagFormatData.IsArrayElement.ToString().ToLower());
            }
            string accessRights = OpcTagObject.GetAccessRightAsString(tag);
            (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_AR, accessRights);

            // WriteResponse is written only for AR configuration, and its value is read from the
            // tag object's PVI settings.
            if (opcTagObject.ConfigType == OpcTagObject.ConfigTypes.AR)
            {
                (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_WR, opcTagObject.Pvi.WR.ToString().ToLower());
            }
            // The optional flags are written only when they have a value, but ManualValue is
            // always written.
            if (tag.TagValuesData.IsManual != null)
            {
                (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_IS_MANUAL, tag.TagValuesData.IsManual.ToString().ToLower());
            }
            (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_MANUAL_VALUE, tag.TagValuesData.ManualValue);
            if (tag.TagAccessData.IsProtected != null)
            {
                (xOpcDataTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_OPC_IS_PROTECTED, tag.TagAccessData.IsProtected.ToString().ToLower());
            }
        }


        private static void AddAlarmData(OpcTag tag, OpcTagObject opcTagObject, string alarmName, OpcAlarm.OpcAlarmTypes alarmType,
                                         string logicalPath, XmlDocument xmlDoc, XmlNode xTagTitleNode)
        {

            XmlElement xAlarmTitleElement = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_TAG_ALARM);
            XmlNode xAlarmTitleNode = xTagTitleNode.AppendChild(xAlarmTitleElement);
            logicalPath.Replace("/", "/");
            (xAlarmTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_ALARM_NAME, alarmName);
            (xAlarmTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_ALARM_TYPE, GetAlarmTypeAsString(alarmType));
            (xAlarmTitleNode as XmlElement).SetAttribute(OpcsBuildXmlKeys.XML_OPCS_TAG_ALARM_MESSAGE_PREFIX, tag.AlarmMessagePrefix);
        }

        #endregion
    }
}
