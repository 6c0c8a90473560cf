/*
 * Turns one CommunicationPath model into a "CommunicationPath" XML element with five child
 * elements: Pvi, Linie, Device, Station and Cpu. Each child's attributes carry the values of one
 * section of the path. The constructor keeps the model. AddToXmlDocument creates the container,
 * attaches it to the given parent or to the document element, then calls the five Add…Data methods
 * in a fixed order. Each Add…Data method creates one child, appends it, and copies one
 * sub-object's values onto it, passing some values through ToString and writing string values as
 * they are. Every element and attribute name comes from OpcMappingXmlKeys.
 */
using System.Xml;
using System;
using VALVINOR.OPC.Declaration.Model.Mapping;


namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Mapping
	{
    /// <summary>
    /// One parser serves exactly one path: every method reads the same stored model, so writing a
    /// second path needs a second parser instance.
    /// </summary>
    public class CommunicationPathDomParser
    {
      /// <summary>
      /// The model whose Pvi, Linie, Device, Station and Cpu sub-objects are read by the Add…Data
      /// methods; it is assigned only in the constructor.
      /// </summary>
      CommunicationPath communicationPath;
      
 	    /// <summary>
 	    /// comPath is stored without a check, so a null path or a null sub-object only shows up
 	    /// later, as an exception inside the Add…Data method that dereferences it.
 	    /// </summary>
 	    public CommunicationPathDomParser(CommunicationPath comPath)
			{
        communicationPath = comPath;
			}


      /// <summary>
      /// Returns the new CommunicationPath element already attached to the tree and filled with all
      /// five children. OpcTagObjectDomParser.SaveToXmlFile calls it with the Map root as parent
      /// and ignores the returned element.
      /// </summary>
      public XmlElement AddToXmlDocument(XmlDocument xmlDoc, XmlNode parentXmlNode)
      {
        //parentXmlNode is expected to be the xmlDoc.DocumentElement

        XmlElement cPathNode = xmlDoc.CreateElement(OpcMappingXmlKeys.XML_CP_COMMUNICATION_PATH);
                
        // A null parent falls back to the document element, which exists only if the document
        // already has a root; otherwise DocumentElement is null and the append throws.
        if(parentXmlNode == null)
        {
          xmlDoc.DocumentElement.AppendChild(cPathNode);
        }
        else
        {
          parentXmlNode.AppendChild(cPathNode);
        }

        //Now add all Child-Elements ("Pvi", "Linie", ...)
        AddPviData(xmlDoc, cPathNode);
        // Each call appends after the previous child, so the output order is Pvi, Linie, Device,
        // Station, Cpu; moving these calls changes the order of the elements in the file.
        AddLinieData(xmlDoc, cPathNode);
        AddDeviceData(xmlDoc, cPathNode);
        AddStationData(xmlDoc, cPathNode);
        AddCpuData(xmlDoc, cPathNode);
        
        // The element is returned after all children are in place, so a caller can add further
        // content to it directly.
        return cPathNode;
      }

      /// <summary>
      /// Public, so a caller can also add just the Pvi section to an existing CommunicationPath
      /// element. It reads communicationPath.Pvi: the timeouts, RemoutePvi and PortNumber go
      /// through ToString, and IpAddress and Others are written unchanged.
      /// </summary>
      public void AddPviData(XmlDocument xmlDoc, XmlElement xCommunicationPathNode)
      {
        XmlElement pviNode = xmlDoc.CreateElement(OpcMappingXmlKeys.XML_CP_PVI);
        // AppendChild returns the node it was given, so xpvi is pviNode itself and the casts to
        // XmlElement below never yield null; the same holds for the casts in the other Add…Data
        // methods.
        XmlNode xpvi = xCommunicationPathNode.AppendChild(pviNode);    
        (xpvi as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_PVI_COMTIMEOUT, communicationPath.Pvi.CommunicationTimeout.ToString());
        (xpvi as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_PVI_PROTIMEOUT, communicationPath.Pvi.ProcessTimeout.ToString());
        (xpvi as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_PVI_REMOTEPVI, communicationPath.Pvi.RemoutePvi.ToString());
        (xpvi as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_PVI_IPADDRESS, communicationPath.Pvi.IpAddress);
        (xpvi as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_PVI_PORTNUMBER, communicationPath.Pvi.PortNumber.ToString());
        (xpvi as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_PVI_PORTNUMBER, communicationPath.Pvi.PortNumber.ToString());
        (xpvi as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_PVI_OTHERS, communicationPath.Pvi.Others);
      }
      /// <summary>
      /// Writes the Linie section from communicationPath.Linie: Type through ToString, and Name,
      /// CFG and Others as they are.
      /// </summary>
      public void AddLinieData(XmlDocument xmlDoc, XmlElement xCommunicationPathNode)
      {
        XmlElement linieNode = xmlDoc.CreateElement(OpcMappingXmlKeys.XML_CP_LINIE);
        XmlNode xLinie = xCommunicationPathNode.AppendChild(linieNode);    
        (xLinie as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_LINIE_TYPE, communicationPath.Linie.Type.ToString());
        (xLinie as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_LINIE_NAME, communicationPath.Linie.Name);
        (xLinie as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_LINIE_CFG, communicationPath.Linie.CFG);
        (xLinie as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_LINIE_OTHERS, communicationPath.Linie.Others);
      }
      /// <summary>
      /// The largest section. Most Device values go through ToString. MO and TN are wrapped in
      /// single quotes, so an MO of abc is stored as 'abc' and a null MO as '' because string
      /// concatenation treats null as empty. IF, MR, FF, FC, Name and Others are written unchanged.
      /// </summary>
      public void AddDeviceData(XmlDocument xmlDoc, XmlElement xCommunicationPathNode)
      {
        XmlElement deviceNode = xmlDoc.CreateElement(OpcMappingXmlKeys.XML_CP_DEVICE);
        XmlNode xDevice = xCommunicationPathNode.AppendChild(deviceNode);    
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_TYPE, communicationPath.Device.Type.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_NAME, communicationPath.Device.Name);
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_IF, communicationPath.Device.IF);
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_BD, communicationPath.Device.BD.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_RS, communicationPath.Device.RS.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_PA, communicationPath.Device.PA.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_CNO, communicationPath.Device.CNO.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_IT, communicationPath.Device.IT.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_BI, communicationPath.Device.BI.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_MDA, communicationPath.Device.MDA.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_SA, communicationPath.Device.SA.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_CMODE, communicationPath.Device.CMODE.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_CT, communicationPath.Device.CT.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_MC, communicationPath.Device.MC.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_LOPO, communicationPath.Device.LOPO.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_MO, "'"+communicationPath.Device.MO+"'");
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_TN, "'"+communicationPath.Device.TN+"'");
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_MR, communicationPath.Device.MR);
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_RI, communicationPath.Device.RI.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_FF, communicationPath.Device.FF);
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_FC, communicationPath.Device.FC);
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_CB, communicationPath.Device.CB.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_RC, communicationPath.Device.RC.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_TE, communicationPath.Device.TE.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_TQ, communicationPath.Device.TQ.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_SR, communicationPath.Device.SR.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_RETRY, communicationPath.Device.RETRY.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_DA, communicationPath.Device.DA.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_TO, communicationPath.Device.TO.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_BA, communicationPath.Device.BA.ToString());
        (xDevice as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_DEVICE_OTHERS, communicationPath.Device.Others);
        
      }
      /// <summary>
      /// Writes the Station section: CN, MODE, DAIP and Others as they are, and PN through
      /// ToString.
      /// </summary>
      public void AddStationData(XmlDocument xmlDoc, XmlElement xCommunicationPathNode)
      {
        XmlElement stationNode = xmlDoc.CreateElement(OpcMappingXmlKeys.XML_CP_STATION);
        XmlNode xStation = xCommunicationPathNode.AppendChild(stationNode);    
        (xStation as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_STATION_CN, communicationPath.Station.CN);
        (xStation as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_STATION_MODE, communicationPath.Station.MODE);
        (xStation as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_STATION_DAIP, communicationPath.Station.DAIP);
        (xStation as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_STATION_PN, communicationPath.Station.PN.ToString());
        (xStation as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_STATION_OTHERS, communicationPath.Station.Others);
      }

      /// <summary>
      /// Writes the Cpu section, the last child appended. RT, RW, REPO and CKDA go through
      /// ToString; Name, CN, SP, DA, DAIP and Others are written as they are.
      /// </summary>
      public void AddCpuData(XmlDocument xmlDoc, XmlElement xCommunicationPathNode)
      {
        XmlElement cpuNode = xmlDoc.CreateElement(OpcMappingXmlKeys.XML_CP_CPU);
        XmlNode xCpu = xCommunicationPathNode.AppendChild(cpuNode);    
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_NAME, communicationPath.Cpu.Name);
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_CN, communicationPath.Cpu.CN);
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_SP, communicationPath.Cpu.SP);
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_RT, communicationPath.Cpu.RT.ToString());
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_DA, communicationPath.Cpu.DA);
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_DAIP, communicationPath.Cpu.DAIP);
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_RW, communicationPath.Cpu.RW.ToString());
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_REPO, communicationPath.Cpu.REPO.ToString());
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_CKDA, communicationPath.Cpu.CKDA.ToString());
        (xCpu as XmlElement).SetAttribute(OpcMappingXmlKeys.XML_CP_CPU_OTHERS, communicationPath.Cpu.Others);
      }
    }
}
