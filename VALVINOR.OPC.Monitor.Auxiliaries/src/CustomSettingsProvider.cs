/*
 * Keeps .NET application settings in an XML file under the roaming application data folder, in
 * VALVINOR\<product name>. Each settings namespace found on the call stack gets its own file. The
 * constructor picks the file and loads it once. GetPropertyValues reads each property from
 * Settings/<name> in that in-memory document and falls back to the property default.
 * SetPropertyValues writes serialized values into the same document and saves the whole file, so
 * later reads on the same instance see the new values.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
  public class CustomSettingsProvider : SettingsProvider
  {
    string filePath;
    XmlDocument xmlDoc = new XmlDocument();

    public CustomSettingsProvider()
    {
      // The settings class that creates this provider is on the call stack, so its namespace picks
      // the file: "VALVINOR.OPC.Monitor.Core.Properties" gives "VALVINOR.OPC.Monitor.Core.config".
      System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
      System.Diagnostics.StackFrame[] frames = stackTrace.GetFrames();
      // Used when no frame's namespace starts with VALVINOR.OPC.Monitor and ends with .Properties.
      string fileName = "unknown.config";
      foreach (System.Diagnostics.StackFrame frame in frames)
      {
        string ns = frame.GetMethod().ReflectedType.Namespace;
        if (((ns.StartsWith("VALVINOR.OPC.Monitor")) && (ns.EndsWith(".Properties"))))
        {
          fileName = ns.Remove(ns.LastIndexOf(".Properties")) + ".config";
          break;
        }
      }

      filePath = Path.Combine(SettingsDirectory, fileName);

      // External DTDs and entities are not fetched while the file is loaded.
      xmlDoc.XmlResolver = null;

      // A failure while loading or creating the directory is swallowed, and the provider carries
      // on with an empty or declaration-only document.
      try
      {

        if (File.Exists(filePath)) xmlDoc.Load(filePath);
        else
        {
          Directory.CreateDirectory(Path.GetDirectoryName(filePath));
          XmlProcessingInstruction xmlDec = xmlDoc.CreateProcessingInstruction("xml", "version='1.0' encoding='utf-8'");
          xmlDoc.AppendChild(xmlDec);
        }
      }
      catch { }
    }

    public override string ApplicationName
    {
      get { return ProductName; }
      // Writes are ignored, so the name always comes from ProductName.
      set { /* Do nothing */ }
    }
    public static string ProductName
    {
      get
      {
        // When the product name is blank, the executable name is used instead, so "Monitor.exe"
        // gives "Monitor".
        string output = Application.ProductName.Trim();
        if (output.Length > 0) return output;

        return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
      }
    }
    public static string SettingsDirectory
    {
      get
      {
        string directory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        directory = Path.Combine(directory, "VALVINOR");
        directory = Path.Combine(directory, ProductName);
        return directory;
      }
    }

    public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
    {
      // The name passed in is replaced by ApplicationName.
      base.Initialize(ApplicationName, config);
    }

    public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
    {
      try
      {
        // make sure the settings element exists 
        XmlElement settingsElement = (XmlElement)xmlDoc.SelectSingleNode("Settings");
        if (settingsElement == null)
        {
          settingsElement = xmlDoc.CreateElement("Settings");
          xmlDoc.AppendChild(settingsElement);
        }

        foreach (SettingsPropertyValue value in collection)
        {
          // Each property name is used directly as an XML element name under Settings.
          XmlElement settingElement = (XmlElement)settingsElement.SelectSingleNode(value.Name);
          if (settingElement == null)
          {
            settingElement = xmlDoc.CreateElement(value.Name);
            settingsElement.AppendChild(settingElement);
          }
          // A null SerializedValue is stored as an empty string.
          settingElement.InnerText = Convert.ToString(value.SerializedValue);
        }

        // Every call rewrites the whole file, and any exception is discarded.
        xmlDoc.Save(filePath);
      }
      catch (Exception ex)
      {
        ex.ToString();
      }

    }

    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
    {
      SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

      foreach (SettingsProperty property in collection)
      {
        SettingsPropertyValue value = new SettingsPropertyValue(property);

        XmlElement e = (XmlElement)xmlDoc.SelectSingleNode(String.Format("Settings/{0}", property.Name));
        if (e == null)
        {
          // A missing element takes the default as text, or "" when there is no default.
          value.SerializedValue = property.DefaultValue == null ? "" : property.DefaultValue.ToString();
        }
        else
        {
          value.SerializedValue = e.InnerText.ToString();
        }
        // Freshly read values start clean, so only changed ones count as modified.
        value.IsDirty = false;
        values.Add(value);
      }
      return values;
    }
  }
}
