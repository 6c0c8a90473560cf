/*
 * Writes a list of tag objects, with an optional communication path and root folder, into a
 * mapping XML file, and reads Tag elements back into OpcTagObject instances. SaveToXmlFile builds
 * the document top-down: declaration, Map root, CommunicationPath through
 * CommunicationPathDomParser, an optional RootFolder, then one element per object, with its
 * monitored children appended inside it. Per-object writing goes through AddToXmlDocument and
 * FillXmlTagElement, which hand the Pvi or Pv part to separate parsers according to the object's
 * config type. Loading walks the Tag elements and fills Name, Scope and Pvi values. A static table
 * maps access rights to their text form.
 */
using System.Xml;
using System.Collections.Generic;
using System;
using VALVINOR.OPC.Declaration.Model.Mapping;
using VALVINOR.OPC.Declaration.Model.Tags;
using VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags;


namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Mapping
	{
    /// <summary>
    /// Each instance wraps one OpcTagObject. The static save and load methods create one instance
    /// per object they write or read.
    /// </summary>
    public class OpcTagObjectDomParser
		{
      /// <summary>
      /// The object this instance writes from or fills; set only in the constructor.
      /// </summary>
      private OpcTagObject opcTagObject;
      
      /// <summary>
      /// Shared by all instances and filled once by the static constructor. GetAccessRightToSave
      /// looks up the text for a right, and GetAccessRightToLoad scans the values to go from text
      /// back to a right.
      /// </summary>
      private static Dictionary<OpcTagObject.AccessRights, string> dictAccessRights;

      /// <summary>
      /// Runs once before the class is first used, so the table is complete before any lookup.
      /// </summary>
      static OpcTagObjectDomParser()
      {
        dictAccessRights = new Dictionary<OpcTagObject.AccessRights, string>();
        dictAccessRights.Add(OpcTagObject.AccessRights.OPC_NO_ACCESS,      "no_access");
        dictAccessRights.Add(OpcTagObject.AccessRights.OPC_READABLE,       "r");
        dictAccessRights.Add(OpcTagObject.AccessRights.OPC_WRITEABLE,      "r");
        dictAccessRights.Add(OpcTagObject.AccessRights.OPC_READABLE_WRITABLE, "rw");
      }

 	    public OpcTagObjectDomParser(OpcTagObject tagObject)
			{
        opcTagObject = tagObject;
			}

      /// <summary>
      /// Returns true after the file is written and false on an XmlException. Other exceptions,
      /// such as I/O failures or a null tagObjects list reaching the foreach, propagate to the
      /// caller. The whole document is built in memory before the file at path is touched.
      /// </summary>
      public static bool SaveToXmlFile(List<OpcTagObject> tagObjects, CommunicationPath commPath, string rootFolder, string path)
      {
        XmlDocument xmlDoc = new XmlDocument();
           
        string version = "1.0";
        string encoding = "utf-8";
        string standalone = null;

        // Passing null for standalone leaves the standalone attribute out of the declaration.
        XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration(version, encoding, standalone);
        
        //Save the decleration at the start of the main node
        xmlDoc.AppendChild(xmldecl);

        // Map becomes the document element, which CommunicationPathDomParser and the RootFolder
        // branch both rely on when they append.
        XmlElement mapElem = xmlDoc.CreateElement(OpcMappingXmlKeys.XML_OPC_MAP_TAGS);
        xmlDoc.AppendChild(mapElem);
        
        // Without a communication path, no CommunicationPath element is written at all.
        if(commPath != null)
        {
          CommunicationPathDomParser cpDomParser = new CommunicationPathDomParser(commPath);
          cpDomParser.AddToXmlDocument(xmlDoc, mapElem);
        }
        

        XmlElement xRootFolder = null;
        
        // A null or empty rootFolder skips the RootFolder element, and tags then go directly under
        // Map. With a rootFolder of Plant, for example, each tag is nested in <RootFolder
        // Value="Plant">.
        if(!String.IsNullOrEmpty(rootFolder))
        {
          xRootFolder = xmlDoc.CreateElement(OpcMappingXmlKeys.XML_OPC_MAP_ROOT_FOLDER);
          xRootFolder.SetAttribute(OpcMappingXmlKeys.XML_OPC_MAP_ROOT_FOLDER_VALUE, rootFolder);
          
          xmlDoc.DocumentElement.AppendChild(xRootFolder);
        }
        


        OpcTagObjectDomParser opcTagXmlParser = null;
        foreach (OpcTagObject opcTagObj in tagObjects)
        {
          opcTagXmlParser = new OpcTagObjectDomParser(opcTagObj);
          XmlElement parent = (xRootFolder != null) ? xRootFolder : mapElem;

          // For a monitored tag with nothing filled, AddToXmlDocument appends nothing and returns
          // null; in every other case it returns the appended element.
          XmlElement xmlOpcTagOb = opcTagXmlParser.AddToXmlDocument(xmlDoc, parent);
              
          // Children are written only when IsMonitored is set and the collection is not empty.
          // Each child goes inside this object's element rather than under Map or RootFolder.
          if(opcTagObj.IsMonitored && (opcTagObj.monitoredChildTagObjects.Count > 0))
          {
            foreach(OpcTagObject monitoredOpcTagObj in opcTagObj.monitoredChildTagObjects.Values)
            {
              opcTagXmlParser = new OpcTagObjectDomParser(monitoredOpcTagObj);
              opcTagXmlParser.AddToXmlDocument(xmlDoc, xmlOpcTagOb);
            }
          }
          
        }

        // persist the XmlDocument
        try
        {
          // For an already encrypted file, the password is read before Save overwrites the file in
          // plain form, and the file is then encrypted again with that same password.
          if(MIVEZA.Files.Encryptor.IsEncrypted(path))
            {
              string password = MIVEZA.Files.Encryptor.GetFilePassword(path);
              xmlDoc.Save(path);
              MIVEZA.Files.Encryptor.Encrypt(path, password);
            }
          else
            {
            xmlDoc.Save(path);
          }
          return true;
        }
        catch (XmlException ex)
        {
          ex.ToString();
          return false;   
        }
      }

      //-------------------------------------------------------------------------------
      //NOTE: 'parentXmlNode' is the XML node, to which the new created Node shall be appended
      //      can be null to append the new created Node to the document element
      public XmlElement AddToXmlDocument(XmlDocument xmlDoc, XmlNode parentXmlNode)
      {
        // IsMonitoredTag decides both the element name (Supervised or Tag) and which attributes
        // FillXmlTagElement writes.
        bool isMonitoredTag = opcTagObject.IsMonitoredTag;

        XmlElement xTagObjectTitleNode = (isMonitoredTag) ? xmlDoc.CreateElement(OpcMappingXmlKeys.XML_OPC_MONITORED) : xmlDoc.CreateElement(OpcMappingXmlKeys.XML_OPC_MAP_TAG);
        int iRetCode = FillXmlTagElement(xmlDoc, xTagObjectTitleNode, isMonitoredTag);

        // Equivalent to "not monitored, or at least one value filled": Tag elements are always
        // appended, while a Supervised element is appended only when iRetCode is above 0.
        // Otherwise the element is discarded and null is returned.
        if( (!isMonitoredTag) || (isMonitoredTag && (iRetCode > 0)) )
        {
          // A null parent falls back to the document element, so the document must already have a
          // root.
          if(parentXmlNode == null)
          {
            xmlDoc.DocumentElement.AppendChild(xTagObjectTitleNode);
          }
          else
          {
            parentXmlNode.AppendChild(xTagObjectTitleNode);
          }

          return xTagObjectTitleNode;
        }
        else
        {
          return null;
        }
        
      }



      //---------------------------------------------------------------------------
      //NOTE: This will add all ChildNodes of "<Tag>" or "<Supervised>" Node
      //      So it does NOT add the "<Tag>-Node" itself!
      public int FillXmlTagElement(XmlDocument xmlDoc, XmlElement xTagObjectTitleNode, bool isMonitored)
      {
        // The return value is the count reported by the Pvi or Pv parser. It stays 0 for any other
        // ConfigType, which makes AddToXmlDocument drop a monitored element.
        int iRetCode = 0;

        // Monitored elements get only the Source attribute; Name and Scope are written only for
        // ordinary tags.
        if(isMonitored)
        {
          // Any ConfigType other than PVI takes its Source from Pv here, while the data branch
          // below writes Pv data only for SG4.
          if (opcTagObject.ConfigType == OpcTagObject.ConfigTypes.PVI)
          {
            xTagObjectTitleNode.SetAttribute(OpcMappingXmlKeys.XML_OPC_MONITORED_SOURCE, opcTagObject.Pvi.Name);
          }
          else
          {
            xTagObjectTitleNode.SetAttribute(OpcMappingXmlKeys.XML_OPC_MONITORED_SOURCE, opcTagObject.Pv.Name);
          }
        }
        else
        {
          xTagObjectTitleNode.SetAttribute(OpcMappingXmlKeys.XML_OPC_MAP_TAG_NAME, opcTagObject.Name);
          string scope = opcTagObject.Scope;
          // Every slash becomes a dot, so Main/Motor is stored as Main.Motor. A null Scope throws
          // here. The loader assigns Scope exactly as read, in the dotted form.
          scope = scope.Replace("/", ".");
          xTagObjectTitleNode.SetAttribute(OpcMappingXmlKeys.XML_OPC_MAP_TAG_SCOPE, scope);
          
        }

        if (opcTagObject.ConfigType == OpcTagObject.ConfigTypes.PVI)
        {
          PviProcessObjectDomParser pviProcessObjectDomParser = new PviProcessObjectDomParser(opcTagObject.Pvi);
          iRetCode += pviProcessObjectDomParser.AddPviData(xmlDoc, xTagObjectTitleNode, isMonitored);
        }
        else if (opcTagObject.ConfigType == OpcTagObject.ConfigTypes.SG4)
        {
          PvObjectDomParser pvProcessObjectDomParser = new PvObjectDomParser(opcTagObject.Pv);
          iRetCode += pvProcessObjectDomParser.AddPvData(xmlDoc, xTagObjectTitleNode, isMonitored);
        }
        
        return iRetCode;
      }



      /// <summary>
      /// Null or empty text gives NO_DATATYPE, never null. Any other text is handed to
      /// OpcTagDomParser.GetDataTypeToLoad.
      /// </summary>
      public static Nullable<OpcTag.OpcTagDataTypes> GetOpcDataTypeToLoad(string strValue)
      {
        if((strValue == null) || strValue.Equals(""))
          return OpcTag.OpcTagDataTypes.NO_DATATYPE;
        else
          return OpcTagDomParser.GetDataTypeToLoad(strValue);
      }

      private static string GetOpcDataTypeToSave(Nullable<OpcTag.OpcTagDataTypes> opcDataType)
      {
        if(opcDataType.HasValue)
          return OpcTagDomParser.GetDataTypeToSave(opcDataType.Value);
        else
          return "";
      }

      /// <summary>
      /// A null right gives an empty string. A value that is not in dictAccessRights makes the
      /// indexer throw KeyNotFoundException.
      /// </summary>
      public static string GetAccessRightToSave(Nullable<OpcTagObject.AccessRights> accessRight)
      {
        if(accessRight.HasValue)
          return dictAccessRights[accessRight.Value];
        else
          return "";
      }

      private Nullable<OpcTagObject.AccessRights> GetAccessRightToLoad(string strValue)
      {
        foreach(OpcTagObject.AccessRights ar in dictAccessRights.Keys)
        {
          if(dictAccessRights[ar].Equals(strValue))
            return ar;
        }

        return OpcTagObject.AccessRights.OPC_NO_ACCESS;
      }



      /// <summary>
      /// Reads only the Name attribute; Scope and every other attribute are ignored, unlike
      /// FillOpcTagObjectValues.
      /// </summary>
      public void FillOpcValues(XmlNode xmlElementNode)
      {
        string sAttrName = "";
        string sAttrValue = "";

        foreach (XmlNode xmlAttrib in ((xmlElementNode.Attributes)))
        {
          sAttrName = ((xmlAttrib as XmlAttribute)).Name;
          sAttrValue = ((xmlAttrib as XmlAttribute)).InnerText;

          if(sAttrName.Equals(OpcMappingXmlKeys.XML_OPC_MAP_TAG_NAME))
          {
            opcTagObject.Name = sAttrValue;
          }
        }
      }


      /// <summary>
      /// Reads only "Tag" elements, found at any depth. Supervised children are skipped. The tag's
      /// Name and Scope are taken from the Tag element's attributes, where SaveToXmlFile writes them
      /// (and the name from an OPC child element, where one is given). With XmlResolver set to null,
      /// external entities and DTDs are not fetched.
      /// </summary>
      public static List<OpcTagObject> LoadAllOpcTagObjectsFromXmlFile(string path)
      {
        List<OpcTagObject> tagObjectList = new List<OpcTagObject>();

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        // Load throws for a missing file or malformed XML, and nothing here catches it, so the
        // exception reaches the caller.
        xmlDoc.Load(path);
        XmlNodeList opcTagNodes = xmlDoc.GetElementsByTagName(OpcMappingXmlKeys.XML_OPC_MAP_TAG);
        
        XmlNodeList nodeChildList = null;
        
        OpcTagObject opcTagObject = null;
        OpcTagObjectDomParser tagObjectParser = null;
        PviProcessObjectDomParser pviProcParser = null;

        foreach (XmlNode xTagObjectTitleNode in opcTagNodes)
        {
          opcTagObject = new OpcTagObject();
          tagObjectParser = new OpcTagObjectDomParser(opcTagObject);
          // A fresh pair of parsers is created for each Tag element, bound to that iteration's new
          // object.
          pviProcParser = new PviProcessObjectDomParser(opcTagObject.Pvi);

          nodeChildList = ((xTagObjectTitleNode as XmlElement)).ChildNodes;
          // The Tag element's own attributes are read first, so an OPC child read afterwards
          // overwrites Name or Scope whenever it carries them.
          tagObjectParser.FillOpcTagObjectValues(xTagObjectTitleNode);

          // Only direct children named OPC or PVI are used; Supervised children and all other
          // children are ignored here.
          foreach (XmlNode childNode in nodeChildList)
          {
            if(childNode.Name.Equals(OpcMappingXmlKeys.XML_OPC_MAP_OPC))
            {
              tagObjectParser.FillOpcTagObjectValues(childNode);
            }
            else if(childNode.Name.Equals(OpcMappingXmlKeys.XML_OPC_MAP_PVI))
            {
              pviProcParser.FillValues(childNode);
            }
          }

          // Every Tag element produces a list entry, even one with no recognised attributes or
          // children.
          tagObjectList.Add(opcTagObject);
        }
        return tagObjectList;
      }

      //---------------------------------------------------------------------------
      public void FillAllOpcTagObjectValues(XmlElement xmlTagObNode)
      {
        // Runs the same steps as one pass of the loader's loop, applied to this instance's object
        // for a single element supplied by the caller.
        PviProcessObjectDomParser pviProcParser = new PviProcessObjectDomParser(opcTagObject.Pvi);

        XmlNodeList nodeChildList = xmlTagObNode.ChildNodes;
        FillOpcTagObjectValues(xmlTagObNode);

        foreach (XmlNode childNode in nodeChildList)
        {
          if(childNode.Name.Equals(OpcMappingXmlKeys.XML_OPC_MAP_OPC))
          {
            FillOpcTagObjectValues(childNode);
          }
          else if(childNode.Name.Equals(OpcMappingXmlKeys.XML_OPC_MAP_PVI))
          {
            pviProcParser.FillValues(childNode);
          }
        }
      }



      /// <summary>
      /// Matches Name and Scope by exact attribute name; an element carrying neither leaves the
      /// object unchanged. When the same element is read twice, the later values win.
      /// </summary>
      private void FillOpcTagObjectValues(XmlNode xmlElementNode)
      {
        string sAttrName = "";
        string sAttrValue = "";

        foreach (XmlNode xmlAttrib in ((xmlElementNode.Attributes)))
        {
          sAttrName = ((xmlAttrib as XmlAttribute)).Name;
          sAttrValue = ((xmlAttrib as XmlAttribute)).InnerText;

          if(sAttrName.Equals(OpcMappingXmlKeys.XML_OPC_MAP_TAG_NAME))
          {
            opcTagObject.Name = sAttrValue;
          }
          else if(sAttrName.Equals(OpcMappingXmlKeys.XML_OPC_MAP_TAG_SCOPE))
          {
            opcTagObject.Scope = sAttrValue;
          }

        }
      }
    }
}
