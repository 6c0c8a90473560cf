/*
 * Builds an in-memory XML configuration skeleton: a declaration, a root element stamped with the
 * target name, build time and program version, then a password element and empty section elements
 * in a fixed order. Each section element is kept in a field, so later code can append children
 * straight into the right section without searching the tree. Children can be added in any order
 * and still land inside their own section. Nothing is saved to disk here; a caller takes the
 * finished tree from XmlDoc. Nodes added later must be created by this same XmlDocument, or
 * imported into it, before AppendChild will accept them.
 */
using System;
using System.Xml;

namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Building
{
    /// <summary>
    /// Owns one configuration document and exposes its section elements so other builders can
    /// append connections, alarms, custom properties and tags under the matching parent.
    /// </summary>
    public class BuildXmlDocParser
    {
        #region Private fields

        /// <summary>
        /// Every node below is created by this document. The fields are assigned only in the
        /// constructors, and the properties have no setters, so the references stay fixed once
        /// construction ends.
        /// </summary>
        private XmlDocument xmlDoc;

        private XmlDeclaration declarationNode;
        private XmlElement serverConfigNode;

        /// <summary>
        /// Assigned only by the five-argument constructor.
        /// </summary>
        private XmlElement parentConnectionsNode;
        private XmlElement parentLimitAlarmsNode;
        private XmlElement parentDigitalAlarmsNode;
        private XmlElement parentCustomPropertiesNode;
        private XmlElement parentTagsNode;
        private XmlElement tagPasswordNode;
        #endregion

        #region Public members

        /// <summary>
        /// Returns the live document, so anything appended through the section properties shows up
        /// in it.
        /// </summary>
        public XmlDocument XmlDoc
        {
            get { return xmlDoc; }
        }

        public XmlDeclaration DeclarationNode
        {
            get { return declarationNode; }
        }

        public XmlElement ServerConfigNode
        {
            get { return serverConfigNode; }
        }

        public XmlElement ParentConnectionsNode
        {
            get { return parentConnectionsNode; }
        }

        public XmlElement ParentLimitAlarmsNode
        {
            get { return parentLimitAlarmsNode; }
        }

        public XmlElement ParentDigitalAlarmsNode
        {
            get { return parentDigitalAlarmsNode; }
        }

        public XmlElement ParentCustomPropertiesNode
        {
            get { return parentCustomPropertiesNode; }
        }

        public XmlElement ParentTagsNode
        {
            get { return parentTagsNode; }
        }

        public XmlElement TagPasswordNode
        {
            get { return tagPasswordNode; }
        }

        /// <summary>
        /// Child order under ServerConfig is TagPwd, CommunicationPaths, LimitAlarms,
        /// DigitalAlarms, CustomProperties, OpcItems; the three remote values become attributes of
        /// CommunicationPaths.
        /// </summary>
        public BuildXmlDocParser(string targetFileName, string tagPassword, string remoteTimeout, string remoteRetryTime, string remoteInitParam)
        {
            xmlDoc = new XmlDocument();

            string version = "1.0";
            string encoding = "utf-8";
            // A null standalone value leaves the standalone attribute out of the declaration.
            string standaolne = null;

            // The declaration has to be appended before the root element, because XmlDocument
            // allows it only as the first node.
            declarationNode = xmlDoc.CreateXmlDeclaration(version, encoding, standaolne);
            xmlDoc.AppendChild(declarationNode);

            serverConfigNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG);
            // The root becomes the document element, and XmlDocument allows only one. Every other
            // element in this class hangs under it.
            xmlDoc.AppendChild(serverConfigNode);

            serverConfigNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_NAME, targetFileName);
            // Local time formatted with the current culture, so the BuildDate text depends on the
            // machine that builds the file.
            DateTime buildDate = DateTime.Now;
            serverConfigNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_BUILDDATE, buildDate.ToString());
            // Both values come from OpcVersion.OPC_ACTUAL_VERSION, so every file built by the same
            // program gets the same Version and Date attributes.
            string version1 = OpcVersion.OPC_ACTUAL_VERSION.GetVersionNumber();
            serverConfigNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_VERSION, version1);
            // The short date also follows the current culture, like the build date.
            string versionDate = OpcVersion.OPC_ACTUAL_VERSION.VersionDate.ToShortDateString();
            serverConfigNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_DATE, versionDate);

            // The element is created first and appended only after its attribute is set. This
            // keeps it the first child of the root.
            tagPasswordNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_TAGPWD);
            // The password is stored as given in an attribute; a null value results in an empty
            // attribute.
            tagPasswordNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_TAGPWD_PWD, tagPassword);
            serverConfigNode.AppendChild(tagPasswordNode);

            // The timeout, retry time and init parameter are stored as given, with no numeric or
            // format check here.
            parentConnectionsNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_COMMUNICATION_PATHS);
            parentConnectionsNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_COMMUNICATION_TIMEOUT, remoteTimeout);
            parentConnectionsNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_RETRY_TIME, remoteRetryTime);
            parentConnectionsNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_INIT_PARAM, remoteInitParam);
            // Appended right after the password element, so this section is the second child of
            // the root.
            serverConfigNode.AppendChild(parentConnectionsNode);

            // Each section starts with no children, and other builders fill it later. If a section
            // is never filled, it is still written as an empty element.
            parentLimitAlarmsNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_LIMITALARMS);
            serverConfigNode.AppendChild(parentLimitAlarmsNode);

            parentDigitalAlarmsNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_DIGITALALARMS);
            serverConfigNode.AppendChild(parentDigitalAlarmsNode);

            parentCustomPropertiesNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_CUSTOM_PROPERTIES);
            serverConfigNode.AppendChild(parentCustomPropertiesNode);

            // Appended last, so this is always the root's final child, and tags follow the alarm
            // and property sections in the output.
            parentTagsNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_TAGS);
            serverConfigNode.AppendChild(parentTagsNode);
        }

        /// <summary>
        /// Same layout, but no CommunicationPaths element is created, so ParentConnectionsNode
        /// stays null and callers must check it before appending connections.
        /// </summary>
        public BuildXmlDocParser(string targetFileName, string tagPassword)
        {
            // Apart from leaving out the connections section, this repeats the steps of the other
            // constructor. Any change to the shared layout or root attributes has to be made in
            // both.
            xmlDoc = new XmlDocument();

            string version = "1.0";
            string encoding = "utf-8";
            string standaolne = null;

            declarationNode = xmlDoc.CreateXmlDeclaration(version, encoding, standaolne);
            xmlDoc.AppendChild(declarationNode);

            serverConfigNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG);
            xmlDoc.AppendChild(serverConfigNode);

            serverConfigNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_NAME, targetFileName);
            DateTime buildDate = DateTime.Now;
            // DateTime.Now is read separately in each constructor, so each document records its
            // own construction time.
            serverConfigNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_BUILDDATE, buildDate.ToString());
            string version1 = OpcVersion.OPC_ACTUAL_VERSION.GetVersionNumber();
            serverConfigNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_VERSION, version1);
            string versionDate = OpcVersion.OPC_ACTUAL_VERSION.VersionDate.ToShortDateString();
            serverConfigNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_DATE, versionDate);

            tagPasswordNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_TAGPWD);
            tagPasswordNode.SetAttribute(OpcsBuildXmlKeys.XML_OPCS_SERVERCONFIG_TAGPWD_PWD, tagPassword);
            serverConfigNode.AppendChild(tagPasswordNode);

            // With no connections section, the limit alarms section directly follows the password
            // element.
            parentLimitAlarmsNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_LIMITALARMS);
            serverConfigNode.AppendChild(parentLimitAlarmsNode);

            parentDigitalAlarmsNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_DIGITALALARMS);
            serverConfigNode.AppendChild(parentDigitalAlarmsNode);

            parentCustomPropertiesNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_CUSTOM_PROPERTIES);
            serverConfigNode.AppendChild(parentCustomPropertiesNode);

            // As in the other constructor, the tags section is appended last.
            parentTagsNode = xmlDoc.CreateElement(OpcsBuildXmlKeys.XML_OPCS_TAGS);
            serverConfigNode.AppendChild(parentTagsNode);
        }

        #endregion

    }
}
