/*
 * Loads a monitor project from XML, saves it back as XML, and exports alarm history as a
 * tab-separated text file. LoadXmlFile checks the root FileVersion and builds OPC server objects
 * from the Server elements into a table keyed by name. It then hands the single ItemView element
 * to the 1.1 or 1.2 reader, which recurse through Folder and Element children to rebuild tree
 * nodes. SaveNodeCollectionAs collects server elements from the server tree, then walks the item
 * tree with AddNodeCollectionToXmlDocument. That walk adds further servers referenced by items to
 * the same table, and ServerBrowser is filled only afterwards. SaveHistoryToCsv writes one line
 * per alarm node.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using MIVEZA.TreeView;
using VALVINOR.OPC.Monitor.Auxiliaries;
using VALVINOR.OPC.MonitorData;

namespace VALVINOR.OPC.Monitor.Controls
{
    /// <summary>
    /// Diese Klasse verwaltet die Loadund Save-Funktionen der OPC Monitor Anwendung und die damit verbundenen Funktionen
    /// </summary>
    public static class FileHandling
    {
        /// <summary>
        /// Hilfsobjekt zum Zugriff auf die VALVINOR.OPC.Monitor.Auxiliaries Assembly
        /// </summary>
        private static readonly Assembly auxAssembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "VALVINOR.OPC.Monitor.Auxiliaries.dll"));

        /// <summary>
        /// Zeigt die Versionsnummer für lesenden Zugriff an. Aufgrund der Aufsplittung in FileVersionMajor und FileVersionMinor hier als byte deklariert
        /// </summary>
        public const byte FILE_VERSION_MAJOR = 1;
        /// <summary>
        /// Zeigt die Versionsnummer für lesenden Zugriff an. Aufgrund der Aufsplittung in FileVersionMajor und FileVersionMinor hier als byte deklariert
        /// </summary>
        public const byte FILE_VERSION_MINOR = 2;

        /// <summary>
        /// Lädt eine Itemgruppe aus einer Datei
        /// </summary>
        /// <param name="LoadFileName">Der Name der Datei, die geladen werden soll</param>
        /// <param name="ItemNodes">Die enthaltene Itemgruppe</param>
        /// <param name="_handle">WindowHandle der aufrufenden Form</param>
        public static string LoadXmlFile(string LoadFileName, out NodeCollection ItemNodes, IWin32Window _handle)
        {
            #region PreDeclaration
            // Resource manager over this assembly's resources; in this method it only supplies the
            // text of the wait message.
            System.ComponentModel.ComponentResourceManager global_resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties.Resources));
            // ItemNodes stays null unless exactly one ItemView element is found, so a caller must
            // check it even when a file name is returned.
            ItemNodes = null;
            // The return value doubles as the success flag: the file name when the file exists, ""
            // otherwise. A missing file skips all parsing and returns "" with ItemNodes still
            // null.
            string aReturn = File.Exists(LoadFileName) ? LoadFileName : "";
            #endregion

            if (aReturn != "")
            {
                // The wait message is shown with the caller's window before parsing starts, so
                // even a fast load shows it briefly.
                WaitMessageForm.ShowWaitMessage(global_resources.GetString("LoadProjectWaitMessage"), _handle);
                #region Parsing
                XmlDocument _doc = new XmlDocument();
                // With a null resolver, Load does not fetch external DTDs or entities named in the
                // file; only the file itself is read.
                _doc.XmlResolver = null;
                // Malformed XML or an unreadable file ends the load quietly with "". The version
                // checks below throw exceptions instead, so callers see two different failure
                // styles.
                try { _doc.Load(aReturn); }
                catch { return ""; }

                // GetAttribute yields "" when the root has no FileVersion attribute.
                string _fileVersion = _doc.DocumentElement.GetAttribute("FileVersion");

                byte _fileVersionMajor = 0, _fileVersionMinor = 0;
                // The text is split at its first dot and both halves must parse as a byte (0 to
                // 255). For example, "1.2" gives major 1 and minor 2. "1.x" or "1.300" fail this
                // check and throw the FileVersion exception.
                bool _vOkMajor = byte.TryParse(_fileVersion.Substring(0, _fileVersion.IndexOf('.')), out _fileVersionMajor);
                bool _vOkMinor = byte.TryParse(_fileVersion.Substring(_fileVersion.IndexOf('.') + 1), out _fileVersionMinor);
                if (!_vOkMajor || !_vOkMinor)
                    throw new Exception("File " + aReturn + " could not be loaded - parameter FileVersion incorrect");
                else
                {
                    // Only major 1 with a minor of at most 2 is accepted. "2.0" and "1.3" throw.
                    // "1.2" passes without a message, and "1.1" or "1.0" continue after an Info
                    // log entry.
                    if (_fileVersionMajor != 1 || (_fileVersionMajor == 1 && _fileVersionMinor > 2))
                        throw new Exception("File " + aReturn + " could not be loaded - incompatible file version");
                    else if (_fileVersionMinor < 2)
                    {
                        string _wrongVersionMessage = Properties.Resources.FileHandling_WrongFileVersion;
                        // %1% becomes the file's version text and %2% the supported version, built
                        // the same way the saver builds it, which gives "1.2".
                        _wrongVersionMessage = _wrongVersionMessage.Replace("%1%", _fileVersion).Replace("%2%", (byte)1 + "." + (byte)2);
                        Logger.AddMessage("FileHandling", _wrongVersionMessage, Enums.LogLevel.Info);
                    }
                }

                // Maps each OPC server's Name attribute to its Server object. Element entries
                // later look servers up here by their ServerPath value, so an item is restored
                // only when its ServerPath equals the Name of a loaded server.
                Hashtable ServerCollection = new Hashtable();

                // GetElementsByTagName matches Server elements at any depth below the root, not
                // only inside ServerBrowser.
                XmlNodeList _Servers = _doc.DocumentElement.GetElementsByTagName("Server");

                foreach (XmlElement _Server in _Servers)
                {
                    // The Name becomes the hashtable key. Two OPC servers with the same Name make
                    // Hashtable.Add throw ArgumentException, which ends the load with that
                    // exception.
                    string _provider = _Server.GetAttribute("Provider");
                    string _name = _Server.GetAttribute("Name");
                    // Provider is compared case-insensitively. Only "OPC" creates a server; other
                    // providers are skipped, and items that point at them are dropped later
                    // because their ServerPath is not found.
                    switch (_provider.ToUpper())
                    {
                        case "OPC":
                            // The Server constructor receives the XML element and the file's
                            // version string, so it reads its own settings from the element in the
                            // format of that version.
                            Server _server = new Server(_Server, false, _fileVersion);
                            if (_server != null)
                                ServerCollection.Add(_name, _server);
                            break;
                    }
                }

                // Itemgruppe ermitteln
                XmlNodeList _itemViews = _doc.GetElementsByTagName("ItemView");
                // Exactly one ItemView must exist. With none or several, ItemNodes stays null
                // while the file name is still returned as success.
                if (_itemViews != null && _itemViews.Count == 1)
                {
                    NodeCollection _nodes = new NodeCollection();
                    XmlElement _itemView = _itemViews[0] as XmlElement;
                    // Only the exact text "1.1" selects the flat name/value reader. Every other
                    // accepted version, including "1.2", uses the reader for FolderParameter,
                    // FolderProperty, ElementParameter and ElementProperty children.
                    if (_fileVersion == "1.1")
                        AddXmlElementToNodeCollection_v11(_itemView, _nodes, ServerCollection);
                    else
                        AddXmlElementToNodeCollection_v12(_itemView, _nodes, ServerCollection);
                    // The filled collection replaces the null set at the start. If a reader
                    // throws, the exception leaves this method before the assignment.
                    ItemNodes = _nodes;
                }
                #endregion
            }
            return aReturn;
        }

        /// <summary>
        /// Fügt ein XmlElement in die gegebene Nodes-Collection ein, Version 1.1
        /// </summary>
        /// <param name="ItemElement">Das einzufügende XmlElement</param>
        /// <param name="Nodes">Die bereits vorhandene NodeCollection mit den Items</param>
        private static void AddXmlElementToNodeCollection_v11(XmlElement ItemElement, NodeCollection Nodes, Hashtable ServerCollection)
        {
            #region PreDeclaration
            // Resource manager over the Auxiliaries resources; it supplies the localized captions
            // of the FolderRefreshMode and UpdateRate properties.
            System.ComponentModel.ComponentResourceManager global_resources = new System.ComponentModel.ComponentResourceManager(typeof(Auxiliaries.Properties.Resources));
            #endregion

            #region Elementschleife
            // Walks the direct children of the given element. A Folder child calls this method
            // again with its own element and its node's child collection, so the tree nesting
            // mirrors the XML nesting. Children named other than Folder or Element are ignored.
            foreach (XmlElement _child in ItemElement.ChildNodes)
            {
                switch (_child.Name)
                {
                    #region Folder
                    case "Folder":
                        #region PreDeclaration Folder
                        Enums.FolderRefreshMode _refreshMode;
                        switch (_child.GetAttribute("FolderRefreshMode"))
                        {
                            // In v1.1 files the refresh mode is stored as a number: "2" means
                            // AlwaysActive and "3" means AlwaysIdle. Any other value, including a
                            // missing attribute, falls back to ActiveWhenExpanded.
                            case "2":
                                _refreshMode = Enums.FolderRefreshMode.AlwaysActive;
                                break;
                            case "3":
                                _refreshMode = Enums.FolderRefreshMode.AlwaysIdle;
                                break;
                            default:
                                _refreshMode = Enums.FolderRefreshMode.ActiveWhenExpanded;
                                break;
                        }
                        // Convert.ToInt32 of "" throws FormatException, so a 1.1 folder without an
                        // UpdateRate attribute aborts the whole load. The same applies to
                        // IsExpanded, which Convert.ToBoolean accepts only as "True" or "False" in
                        // any letter case.
                        int _updateRate = Convert.ToInt32(_child.GetAttribute("UpdateRate"));
                        bool _isExpanded = Convert.ToBoolean(_child.GetAttribute("IsExpanded"));
                        string _FolderName = _child.GetAttribute("FolderName");
                        // Folders that are always active get image 9, and all other modes get
                        // 8. The folder state is 8 only for AlwaysIdle, otherwise 9. The v1.2 loader
                        // applies the same mapping.
                        int _imageIndex = _refreshMode == Enums.FolderRefreshMode.AlwaysActive ? 9 : 8;
                        int _selectedImageIndex = _refreshMode == Enums.FolderRefreshMode.AlwaysActive ? 9 : 8;
                        int _folderState = _refreshMode == Enums.FolderRefreshMode.AlwaysIdle ? 8 : 9;
                        // The folder node receives the indices and state computed above, together
                        // with the folder name.
                        Node _newFolder = Common.CreateNode(true, true, _imageIndex, _selectedImageIndex, _folderState, _FolderName, null);
                        BrowseItem _data = null;
                        // The BrowseItem path depends on the parent element. A folder directly
                        // under ItemView has an empty path and a full path equal to its name.
                        // Inside a folder, the parent's Name attribute, which the saver writes as
                        // that folder's FullPath, is joined with a dot. For example, parent
                        // "Plant.Line1" and FolderName "Pumps" give "Plant.Line1.Pumps".
                        if (ItemElement.Name == "ItemView")
                            _data = new BrowseItem(false, true, false, false, false, false, "", _FolderName, _FolderName, "", _FolderName, null, null);
                        else if (ItemElement.Name == "Folder")
                            _data = new BrowseItem(false, true, false, false, false, false, "", _FolderName, _FolderName, ItemElement.GetAttribute("Name"), ItemElement.GetAttribute("Name") + "." + _FolderName, null, null);
                        // Recursion passes only ItemView and Folder elements as ItemElement, so
                        // one of the two branches above has set _data.
                        _newFolder.UserData = _data;
                        #endregion
                        
                        #region Properties
                        // A fresh BrowseItem may have no property collection yet, so one is
                        // created before the three folder properties are added.
                        if (_data.Properties == null)
                            _data.Properties = new ViewPropertyCollection();

                        // The refresh mode is kept as the enum value, not as the file's number, so
                        // later code sees the same type the 1.2 reader produces through
                        // Enum.ToObject.
                        _data.Properties.Add(
                            new ViewProperty(true, false, "FolderRefreshMode", _refreshMode, global_resources.GetString("PropertyFolderRefreshMode"), true, true));

                        _data.Properties.Add(
                            new ViewProperty(true, false, "UpdateRate", _updateRate, global_resources.GetString("PropertyUpdateRate"), false, true));

                        // IsExpanded keeps the saved expanded state. Its caption is the plain key
                        // rather than a localized resource string.
                        _data.Properties.Add(
                            new ViewProperty(false, true, "IsExpanded", _isExpanded, "IsExpanded", false, false));

                        #endregion

                        // The folder node is added before its children are read, so the recursive
                        // call fills this node's own Nodes collection.
                        Nodes.Add(_newFolder);

                        // Recursion happens only when the Folder element has content; an empty
                        // Folder element becomes a folder node without children.
                        if (_child.HasChildNodes)
                            AddXmlElementToNodeCollection_v11(_child, _newFolder.Nodes, ServerCollection);
                        break;
                    #endregion
#region Element
                    case "Element":
                        // In 1.1, each child of an Element is a name/value pair. Unknown names are
                        // ignored, and a later pair with the same name overwrites an earlier one.
                        bool _isItem = false;
                        bool _isProperty = false;
                        string _name = "";
                        string _connectInfo = "";
                        string _displayName = "";
                        string _serverPath = "";

                        foreach (XmlElement _element in _child)
                        {
                            string _key = _element.GetAttribute("Name");
                            string _val = _element.GetAttribute("Value");
                            switch (_key)
                            {
                                case "Type":
                                    // Type is trimmed and upper-cased before comparing, so " item
                                    // " and "Item" both mark an item. If two Type pairs set both
                                    // flags, the element is rejected below.
                                    if (_val.Trim().ToUpper() == "ITEM")
                                        _isItem = true;
                                    else if (_val.Trim().ToUpper() == "PROPERTY")
                                        _isProperty = true;
                                    break;
                                case "ElementName":
                                    _name = _val;
                                    break;
                                case "ElementAdditionalConnectInfo":
                                    _connectInfo = _val;
                                    break;
                                case "DisplayName":
                                    _displayName = _val;
                                    break;
                                case "ServerPath":
                                    _serverPath = _val;
                                    break;
                            }
                        }
                        // An element is restored only when exactly one of the item and property
                        // flags is set and name, display name and server path are all non-empty.
                        // Otherwise it is skipped without a log entry. The connect info may stay
                        // empty.
                        if (_isItem != _isProperty && _name != "" && _displayName != "" && _serverPath != "")
                        {
                            // An item whose server path matches no loaded server is dropped
                            // silently.
                            if (ServerCollection.Contains(_serverPath))
                            {
                                IServer _server = ServerCollection[_serverPath] as IServer;
                                // The server itself creates the item object, so the item is bound
                                // to that server and its Server property is set for the column
                                // text below.
                                IItem _item = _server.CreateItem(_isItem, _isProperty, _name, _connectInfo, _displayName);
                                // Every item node gets the same fixed image arguments. The -1
                                // values take the places where folders pass their computed indices
                                // and state.
                                Node _newItem = Common.CreateNode(true, false, 12, -1, -1, _displayName, null);
                                _newItem.UserData = _item;
                                _newItem.SetText(0, _displayName);
                                // Column 0 shows the display name and column 3 the name of the
                                // item's server as the item reports it, which may differ from the
                                // ServerPath key.
                                _newItem.SetText(3, _item.Server.Name);
                                Nodes.Add(_newItem);
                            }
                        }
                        break;
                        #endregion
                }
            }
            #endregion
        }

        /// <summary>
        /// Fügt ein XmlElement in die gegebene Nodes-Collection ein, Version 1.2
        /// </summary>
        /// <param name="ItemElement">Das einzufügende XmlElement</param>
        /// <param name="Nodes">Die bereits vorhandene NodeCollection mit den Items</param>
        private static void AddXmlElementToNodeCollection_v12(XmlElement ItemElement, NodeCollection Nodes, Hashtable ServerCollection)
        {
            #region PreDeclaration
            System.ComponentModel.ComponentResourceManager global_resources = new System.ComponentModel.ComponentResourceManager(typeof(Auxiliaries.Properties.Resources));
            #endregion

            #region Elementschleife
            // Same recursive structure as the 1.1 reader. Folder and item settings come from typed
            // child elements instead of flat attributes.
            foreach (XmlElement _child in ItemElement.ChildNodes)
            {
                switch (_child.Name)
                {
#region Folder
                    case "Folder":
                        #region PreDeclaration Folder
                        // If no FolderName parameter is present, the folder keeps an empty name
                        // and an empty path segment.
                        string _FolderName = "";
                        ViewPropertyCollection _folderProps = new ViewPropertyCollection();

                        // These stay -1 unless a FolderRefreshMode property is loaded below.
                        int _imageIndex = -1;
                        int _selectedImageIndex = -1;
                        int _folderState = -1;

                        // Only FolderParameter and FolderProperty children are read here. Nested
                        // Folder and Element children match neither name in this loop; they are
                        // handled by the recursive call after the node is created.
                        foreach (XmlElement _folderElement in _child)
                        {
                            if (_folderElement.Name == "FolderParameter")
                            {
                                string _key = _folderElement.GetAttribute("Name");
                                string _val = _folderElement.GetAttribute("Value");
                                switch (_key)
                                {
                                    case "FolderName":
                                        _FolderName = _val;
                                        break;
                                    case "IsExpanded":
                                        // Convert.ToBoolean accepts "True" or "False" in any
                                        // letter case, which is what bool.ToString writes when
                                        // saving. Any other text throws FormatException and aborts
                                        // the load.
                                        bool _isExpanded = Convert.ToBoolean(_val);
                                        _folderProps.Add(
                                            new ViewProperty(false, true, "IsExpanded", _isExpanded, "IsExpanded", false, false));
                                        break;
                                }
                            }
                            else if (_folderElement.Name == "FolderProperty")
                            {
                                string _key = _folderElement.GetAttribute("Name");
                                string _val = _folderElement.GetAttribute("Value");
                                // The Type attribute decides the conversion: the full CLR names of
                                // bool, string and int are handled directly, and anything else is
                                // treated as the short name of an enum.
                                string _type = _folderElement.GetAttribute("Type");
                                if (_type == typeof(bool).FullName)
                                {
                                    // Only "TRUE" in any letter case gives true. Text such as "1"
                                    // or "yes" silently yields false rather than a failure.
                                    bool _valBool = _val.ToUpper() == "TRUE" ? true : false;
                                    _folderProps.Add(
                                        new ViewProperty(true, false, _key, _valBool, Common.GetPropertyLanguageText(_key), false, true));
                                }
                                else if (_type == typeof(string).FullName)
                                    _folderProps.Add(
                                        new ViewProperty(true, false, _key, _val, Common.GetPropertyLanguageText(_key), false, true));
                                else if (_type == typeof(int).FullName)
                                {
                                    int _valInt = 0;
                                    // A value that is not a valid int is logged and the property
                                    // is left out, so the folder still loads without it.
                                    if (int.TryParse(_val, out _valInt))
                                        _folderProps.Add(
                                            new ViewProperty(true, false, _key, _valInt, Common.GetPropertyLanguageText(_key), false, true));
                                    else
                                        Logger.AddMessage("FileHandling", "Could not load property " + _key + ", value could not be parsed", Enums.LogLevel.Info);
                                }
                                else
                                    try
                                    {
                                        int _intVal = 0;
                                        // Enum values are stored as their integer. Non-numeric
                                        // text is logged and skipped before any type lookup
                                        // happens.
                                        if (!int.TryParse(_val, out _intVal))
                                            Logger.AddMessage("FileHandling", "Could not load property " + _key + ", enum value could not be parsed", Enums.LogLevel.Info);
                                        else
                                        {
                                            // The enum type is resolved by name from the
                                            // Auxiliaries assembly: the saved Type attribute holds
                                            // only the short enum name, so
                                            // "VALVINOR.OPC.Monitor.Auxiliaries.Enums+" plus that
                                            // name gives the nested type's full name. An instance
                                            // is created only to get its Type. Any failure here,
                                            // such as an unknown name, lands in the catch below
                                            // and only logs a warning.
                                            Type _type1 = auxAssembly.CreateInstance("VALVINOR.OPC.Monitor.Auxiliaries.Enums+" + _type).GetType();
                                            // Enum.ToObject also accepts numbers that no enum
                                            // member defines, so an unknown number becomes an
                                            // unnamed value of the enum rather than an error.
                                            object _value = Enum.ToObject(_type1, _intVal);
                                            _folderProps.Add(
                                                new ViewProperty(true, false, _key, _value, Common.GetPropertyLanguageText(_key), true, true));
                                        }
                                    }
                                    catch
                                    {
                                        Logger.AddMessage("FileHandling", "Could not load property " + _key + ", enum could not be instantiated", Enums.LogLevel.Info);
                                    }
                            }
                        }

                        // The image indices and folder state are derived only when the refresh
                        // mode was loaded; without it they stay -1.
                        if (_folderProps.Contains("FolderRefreshMode"))
                        {
                            // The stored value was built by Enum.ToObject for the named enum type,
                            // so this cast unboxes it back to FolderRefreshMode.
                            Enums.FolderRefreshMode _refreshMode = (Enums.FolderRefreshMode)_folderProps["FolderRefreshMode"].Value;
                            _imageIndex = _refreshMode == Enums.FolderRefreshMode.AlwaysActive ? 9 : 8;
                            _selectedImageIndex = _refreshMode == Enums.FolderRefreshMode.AlwaysActive ? 9 : 8;
                            _folderState = _refreshMode == Enums.FolderRefreshMode.AlwaysIdle ? 8 : 9;
                        }

                        // Same call as in the 1.1 reader, except that the indices may still be -1
                        // here.
                        Node _newFolder = Common.CreateNode(true, true, _imageIndex, _selectedImageIndex, _folderState, _FolderName, null);
                        BrowseItem _data = null;
                        if (ItemElement.Name == "ItemView")
                            _data = new BrowseItem(false, true, false, false, false, false, "", _FolderName, _FolderName, "", _FolderName, null, null);
                        else if (ItemElement.Name == "Folder")
                            _data = new BrowseItem(false, true, false, false, false, false, "", _FolderName, _FolderName, ItemElement.GetAttribute("Name"), ItemElement.GetAttribute("Name") + "." + _FolderName, null, null);
                        // The whole loaded collection becomes the folder's property set, so the
                        // folder has exactly the properties listed in the file, including an empty
                        // set if none were listed.
                        _data.Properties = _folderProps;
                        _newFolder.UserData = _data;
                        #endregion

                        Nodes.Add(_newFolder);

                        if (_child.HasChildNodes)
                            AddXmlElementToNodeCollection_v12(_child, _newFolder.Nodes, ServerCollection);
                        break;
                    #endregion
#region Element
                    case "Element":
                        bool _isItem = false;
                        bool _isProperty = false;
                        string _name = "";
                        string _connectInfo = "";
                        string _displayName = "";
                        string _serverPath = "";
                        // Collects typed item properties. They are applied only when the item is
                        // actually created below.
                        ViewPropertyCollection _itemProps = new ViewPropertyCollection();

                        foreach (XmlElement _element in _child)
                        {
                            // ElementParameter children carry the identity fields with the same
                            // keys as the 1.1 pairs. ElementProperty children carry typed
                            // properties, which are decoded exactly like folder properties.
                            if (_element.Name == "ElementParameter")
                            {

                                string _key = _element.GetAttribute("Name");
                                string _val = _element.GetAttribute("Value");
                                switch (_key)
                                {
                                    case "Type":
                                        if (_val.Trim().ToUpper() == "ITEM")
                                            _isItem = true;
                                        else if (_val.Trim().ToUpper() == "PROPERTY")
                                            _isProperty = true;
                                        break;
                                    case "ElementName":
                                        _name = _val;
                                        break;
                                    case "ElementAdditionalConnectInfo":
                                        _connectInfo = _val;
                                        break;
                                    case "DisplayName":
                                        _displayName = _val;
                                        break;
                                    case "ServerPath":
                                        _serverPath = _val;
                                        break;
                                }
                            }
                            else if (_element.Name == "ElementProperty")
                            {
                                string _key = _element.GetAttribute("Name");
                                string _val = _element.GetAttribute("Value");
                                string _type = _element.GetAttribute("Type");
                                if (_type == typeof(bool).FullName)
                                {
                                    bool _valBool = _val.ToUpper() == "TRUE" ? true : false;
                                    _itemProps.Add(
                                        new ViewProperty(true, false, _key, _valBool, Common.GetPropertyLanguageText(_key), false, true));
                                }
                                else if (_type == typeof(string).FullName)
                                    _itemProps.Add(
                                        new ViewProperty(true, false, _key, _val, Common.GetPropertyLanguageText(_key), false, true));
                                else if (_type == typeof(int).FullName)
                                {
                                    int _valInt = 0;
                                    if (int.TryParse(_val, out _valInt))
                                        _itemProps.Add(
                                            new ViewProperty(true, false, _key, _valInt, Common.GetPropertyLanguageText(_key), false, true));
                                    else
                                        Logger.AddMessage("FileHandling", "Could not load property " + _key + ", value could not be parsed", Enums.LogLevel.Info);
                                }
                                else
                                    try
                                    {
                                        int _intVal = 0;
                                        if (!int.TryParse(_val, out _intVal))
                                            Logger.AddMessage("FileHandling", "Could not load property " + _key + ", enum value could not be parsed", Enums.LogLevel.Info);
                                        else
                                        {
                                            // The enum type is resolved by name from the
                                            // Auxiliaries assembly, in the same way as for folder
                                            // properties. The saved Type attribute holds only the
                                            // short enum name, which is joined to
                                            // "VALVINOR.OPC.Monitor.Auxiliaries.Enums+". Any
                                            // failure is caught below and the property is skipped
                                            // with a warning.
                                            Type _type1 = auxAssembly.CreateInstance("VALVINOR.OPC.Monitor.Auxiliaries.Enums+" + _type).GetType();
                                            object _value = Enum.ToObject(_type1, _intVal);
                                            _itemProps.Add(
                                                new ViewProperty(true, false,  _key, _value, Common.GetPropertyLanguageText(_key), true, true));
                                        }
                                    }
                                    catch
                                    {
                                        Logger.AddMessage("FileHandling", "Could not load property " + _key + ", enum could not be instantiated", Enums.LogLevel.Info);
                                    }
                            }
                        }
                        // Same acceptance rule as in the 1.1 reader: exactly one of item or
                        // property, and non-empty name, display name and server path.
                        if (_isItem != _isProperty && _name != "" && _displayName != "" && _serverPath != "")
                        {
                            if (ServerCollection.Contains(_serverPath))
                            {
                                IServer _server = ServerCollection[_serverPath] as IServer;
                                IItem _item = _server.CreateItem(_isItem, _isProperty, _name, _connectInfo, _displayName);
                                // When the file lists no properties, the item keeps whatever
                                // properties CreateItem gave it. Otherwise the loaded set replaces
                                // them entirely.
                                if (_itemProps.Count > 0)
                                    _item.Properties = _itemProps;
                                Node _newItem = Common.CreateNode(true, false, 12, -1, -1, _displayName, null);
                                _newItem.UserData = _item;
                                _newItem.SetText(0, _displayName);
                                // Column 3 shows the name of the item's server.
                                _newItem.SetText(3, _item.Server.Name);
                                Nodes.Add(_newItem);
                            }
                        }
                        break;
                        #endregion
                }
            }
            #endregion
        }

        /// <summary>
        /// Speichert eine NodeCollection in einem XML-Dokument
        /// </summary>
        /// <param name="SavePath">Das Speicherverzeichnis</param>
        /// <param name="FileName">der Dateiname</param>
        /// <param name="Extension">Dateierweiterung</param>
        /// <param name="ShowDialog">Gibt an, ob ein Speicherdialog angezeigt werden soll</param>
        /// <param name="ItemNodes">Die zu speichernde Nodescollection</param>
        /// <param name="ServerNodes">Die zu speichernde Nodescollection</param>
        /// <param name="_handle">WindowHandle der aufrufenden Form</param>
        /// <returns>Der Dateiname im Erfolgsfall, ansonsten ein Leerstring</returns>
        public static string SaveNodeCollectionAs(string SavePath, string FileName, string Extension, bool ShowDialog, NodeCollection ItemNodes, NodeCollection ServerNodes, IWin32Window _handle)
        {
            #region Prädeklaration
            // Supplies the file-type caption, the dialog title and the wait-message text.
            System.ComponentModel.ComponentResourceManager global_resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties.Resources));
            // Preset to OK so that the path without a dialog proceeds straight to saving; only the
            // dialog can change this value.
            System.Windows.Forms.DialogResult _result = System.Windows.Forms.DialogResult.OK;
            string _fname = "";
            #endregion

            #region SaveFileDialog
            if (ShowDialog)
            {
                System.Windows.Forms.SaveFileDialog _dialog = new System.Windows.Forms.SaveFileDialog();

                _dialog.AddExtension = true;
                _dialog.AutoUpgradeEnabled = true;
                _dialog.CheckFileExists = false;
                _dialog.CheckPathExists = false;
                // DefaultExt receives the extension with a "*." prefix.
                _dialog.DefaultExt = "*." + Extension;
                _dialog.FileName = FileName;
                // The filter consists of a caption and a pattern. For example, Extension "xml"
                // gives "<FileType text> (*.xml)|*.xml".
                _dialog.Filter = global_resources.GetString("FileType") + " (*." + Extension + ")|*." + Extension;
                _dialog.InitialDirectory = SavePath;
                // The user is asked before an existing file is replaced. Because CheckPathExists
                // is false, the dialog does not itself verify that the folder exists.
                _dialog.OverwritePrompt = true;
                _dialog.Title = global_resources.GetString("SaveNodeCollectionTitle");
                _dialog.ValidateNames = true;
                // The dialog is shown without an owner. Any result other than OK, such as Cancel,
                // ends the method with "" and nothing is written.
                _result = _dialog.ShowDialog();
                _fname = _dialog.FileName;
            }
            #endregion
            #region Zusammenbau des Pfades
            else
            {
                // Without a dialog, the extension is appended only when it is missing. For
                // example, FileName "plant" with Extension "xml" gives "plant.xml" in SavePath,
                // and "plant.xml" stays unchanged. The test is case-sensitive, so "plant.XML"
                // becomes "plant.XML.xml".
                _fname = Path.Combine(SavePath, FileName);
                if (!_fname.EndsWith("." + Extension))
                    _fname += "." + Extension;
            }
            #endregion

            #region Speichern
            if (_result == System.Windows.Forms.DialogResult.OK)
            {
                // The wait message appears only when an owner window was given.
                if (_handle != null)
                    WaitMessageForm.ShowWaitMessage(global_resources.GetString("SaveProjectWaitMessage"), _handle);

                // Maps each ServerPath to its prepared Server element. The table is shared with
                // the tree walk, so each server path is written only once.
                Hashtable usedServers = new Hashtable();

                XmlDocument _doc = new XmlDocument();
                // The server tree is optional. Without it, only servers referenced by saved items
                // end up in the file.
                if (ServerNodes != null
                    && ServerNodes.Count > 0)
                {
                    foreach (Node _serverNode in ServerNodes)
                    {
                        // Server nodes whose UserData is not a BrowseItem wrapping an IServer are
                        // skipped without error.
                        BrowseItem _userData = _serverNode.UserData as BrowseItem;
                        if (_userData != null)
                        {
                            IServer _server = _userData.UserData as IServer;
                            if (_server != null)
                            {
                                XmlElement _ServerElement = _doc.CreateElement("Server");
                                // The server writes its own settings into the element. The element
                                // belongs to _doc, so it can be appended under ServerBrowser
                                // later.
                                _server.SaveServerInfoToXmlElement(_ServerElement, _doc);
                                // ServerPath must be unique among the server nodes, because
                                // Hashtable.Add throws ArgumentException on a duplicate key.
                                usedServers.Add(_userData.ServerPath, _ServerElement);
                            }
                        }
                    }
                }

                // The declaration is placed before the root: XML version 1.0, no encoding
                // attribute, standalone "yes".
                _doc.PrependChild(_doc.CreateXmlDeclaration("1.0", "", "yes"));
                _doc.AppendChild(_doc.CreateElement("OpcMonitor"));

                XmlElement _docElement = _doc.DocumentElement;
                // Writes "1.2", the newest version LoadXmlFile accepts; on reload it selects the
                // 1.2 reader.
                _docElement.SetAttribute("FileVersion", (byte)1 + "." + (byte)2);
                // The creation time is written in the current culture's short date and time
                // formats. LoadXmlFile never reads it.
                _docElement.SetAttribute("Created", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());

                //in diesem Element speicher ich die benutzten Server
                XmlElement _ServerBrowser = _doc.CreateElement("ServerBrowser");
                // ServerBrowser is attached now but filled only after the tree walk, because the
                // walk can still add servers referenced by items.
                _docElement.AppendChild(_ServerBrowser);

                //in diesem Element werden alle Items und Folder abgelegt
                XmlElement _ItemView = _doc.CreateElement("ItemView");
                _docElement.AppendChild(_ItemView);

                // allowItems is false at the top level, so items placed directly in the root of
                // the item tree are not written. Only folders and their contents are saved,
                // because nested calls pass true.
                bool bOk = AddNodeCollectionToXmlDocument(ItemNodes, _ItemView, _doc, false, usedServers);

                // Hashtable enumeration order is unspecified, so the order of the Server elements
                // can differ from one save to the next.
                foreach (DictionaryEntry _entry in usedServers)
                {
                    XmlElement _newEntry = _entry.Value as XmlElement;
                    if (_newEntry != null)
                        _ServerBrowser.AppendChild(_newEntry);
                }

                // If the tree walk fails, no file is written, any existing file is left untouched,
                // and "" is returned.
                if (bOk)
                    _doc.Save(_fname);

                if (bOk)
                    return _fname;
                else return "";
            }
            else return "";
            #endregion
        }   //SaveNodeCollectionAs

        /// <summary>
        /// Fügt die angegebene Liste in ein XML-Dokument ein
        /// </summary>
        /// <param name="nodes">Die einzufügende Liste</param>
        /// <param name="parent">Das Elternelement</param>
        /// <param name="doc">Die Referenz auf das XML-Dokument</param>
        /// <param name="allowItems">Gibt an, ob Items zulässig sind</param>
        private static bool AddNodeCollectionToXmlDocument(NodeCollection nodes, XmlElement parent, XmlDocument doc, bool allowItems, Hashtable serverCollection)
        {
            #region Knotenschleife
            // Depth-first walk. Each folder element is appended to its parent before its children
            // are written into it, mirroring the tree structure.
            foreach (Node _node in nodes)
            {
                #region PreDeclaration
                BrowseItem _userData = _node.UserData as BrowseItem;
                // A node without a BrowseItem aborts the whole save with false. Elements already
                // added stay in the in-memory document, which is never saved.
                if (_userData == null)
                    return false;
                #endregion

                #region Folder
                if (_userData.IsFolder)
                {
                    XmlElement _xmlFolder = doc.CreateElement("Folder");
                    // The Name attribute stores FullPath. The loaders read it back as the parent
                    // path of child folders, so paths survive a save and reload.
                    _xmlFolder.SetAttribute("Name", _userData.FullPath);

                    XmlElement _xmlFolderParam = doc.CreateElement("FolderParameter");
                    _xmlFolderParam.SetAttribute("Name", "FolderName");
                    _xmlFolderParam.SetAttribute("Value", _userData.Name);
                    _xmlFolder.AppendChild(_xmlFolderParam);

                    _xmlFolderParam = doc.CreateElement("FolderParameter");
                    _xmlFolderParam.SetAttribute("Name", "IsExpanded");
                    // The expanded state is taken from the tree node itself, not from any
                    // IsExpanded property.
                    _xmlFolderParam.SetAttribute("Value", _node.IsExpanded.ToString());
                    _xmlFolder.AppendChild(_xmlFolderParam);

                    // Only properties flagged StoreToXml are written.
                    if (_userData.Properties != null)
                        foreach (ViewProperty _prop in _userData.Properties)
                            if (_prop.StoreToXml)
                            {
                                _xmlFolderParam = doc.CreateElement("FolderProperty");
                                _xmlFolderParam.SetAttribute("Name", _prop.Name);
                                if (_prop.ValueIsEnum)
                                {
                                    // An enum is saved as its integer together with its short type
                                    // name. For example, FolderRefreshMode gives Type
                                    // "FolderRefreshMode", and the loader puts the Enums+ prefix
                                    // in front to find the type again. The cast unboxes the value
                                    // as int, which works for enums whose underlying type is int.
                                    string _valUInt = ((int)_prop.Value).ToString();
                                    _xmlFolderParam.SetAttribute("Value", _valUInt);
                                    _xmlFolderParam.SetAttribute("Type", _prop.Type.Name);
                                }
                                else
                                {
                                    // bool and string are saved with their full names,
                                    // "System.Boolean" and "System.String", which the loader
                                    // compares against typeof(...).FullName.
                                    if (_prop.Type == typeof(bool) || _prop.Type == typeof(string))
                                    {
                                        _xmlFolderParam.SetAttribute("Value", _prop.TextValue);
                                        _xmlFolderParam.SetAttribute("Type", _prop.Type.FullName);
                                    }
                                    else if(_prop.Type.IsValueType)
                                    {
                                        _xmlFolderParam.SetAttribute("Value", _prop.TextValue);
                                        _xmlFolderParam.SetAttribute("Type", typeof(int).FullName);
                                    }
                                    _xmlFolderParam.SetAttribute(_prop.Name, _prop.TextValue);

                                }
                                _xmlFolder.AppendChild(_xmlFolderParam);
                            }

                    parent.AppendChild(_xmlFolder);

                    // Recursion passes allowItems true, so items inside folders are saved at any
                    // depth. A false result from any level stops the whole save.
                    if (_node.Nodes != null
                        && _node.Nodes.Count > 0)
                        if (!AddNodeCollectionToXmlDocument(_node.Nodes, _xmlFolder, doc, true, serverCollection))
                            return false;
                }
                #endregion
#region Element
                else if (_userData.IsItem || _userData.IsProperty)
                {
                    // Items outside any folder fall here with allowItems false and are skipped
                    // without error.
                    if (allowItems)
                    {
                        XmlElement _xmlItem = doc.CreateElement("Element");
                        // The Name attribute joins path and name with a dot. The loaders restore
                        // items from the ElementParameter children instead.
                        _xmlItem.SetAttribute("Name", _userData.Path + "." + _userData.Name);

                        XmlElement _itemParam = doc.CreateElement("ElementParameter");
                        _itemParam.SetAttribute("Name", "Type");
                        // Written in lower case; the loaders upper-case the value before
                        // comparing.
                        _itemParam.SetAttribute("Value", _userData.IsItem ? "item" : "property");
                        _xmlItem.AppendChild(_itemParam);

                        _itemParam = doc.CreateElement("ElementParameter");
                        _itemParam.SetAttribute("Name", "ElementName");
                        _itemParam.SetAttribute("Value", _userData.Name);
                        _xmlItem.AppendChild(_itemParam);

                        _itemParam = doc.CreateElement("ElementParameter");
                        _itemParam.SetAttribute("Name", "ElementAdditionalConnectInfo");
                        _itemParam.SetAttribute("Value", _userData.AdditionalConnectInfo);
                        _xmlItem.AppendChild(_itemParam);

                        _itemParam = doc.CreateElement("ElementParameter");
                        _itemParam.SetAttribute("Name", "DisplayName");
                        _itemParam.SetAttribute("Value", _userData.DisplayName);
                        _xmlItem.AppendChild(_itemParam);

                        _itemParam = doc.CreateElement("ElementParameter");
                        _itemParam.SetAttribute("Name", "ServerPath");
                        _itemParam.SetAttribute("Value", _userData.ServerPath);
                        _xmlItem.AppendChild(_itemParam);

                        // Item properties use the same encoding as folder properties, so the 1.2
                        // reader decodes both with the same rules.
                        if (_userData.Properties != null)
                            foreach (ViewProperty _prop in _userData.Properties)
                                if (_prop.StoreToXml)
                                {
                                    _itemParam = doc.CreateElement("ElementProperty");
                                    _itemParam.SetAttribute("Name", _prop.Name);
                                    if (_prop.ValueIsEnum)
                                    {
                                        string _valUInt = ((int)_prop.Value).ToString();
                                        _itemParam.SetAttribute("Value", _valUInt);
                                        _itemParam.SetAttribute("Type", _prop.Type.Name);
                                    }
                                    else
                                    {
                                        if (_prop.Type == typeof(bool) || _prop.Type == typeof(string))
                                        {
                                            _itemParam.SetAttribute("Value", _prop.TextValue);
                                            _itemParam.SetAttribute("Type", _prop.Type.FullName);
                                        }
                                        else if(_prop.Type.IsValueType)
                                        {
                                            _itemParam.SetAttribute("Value", _prop.TextValue);
                                            _itemParam.SetAttribute("Type", typeof(int).FullName);
                                        }
                                        _itemParam.SetAttribute("Value", _prop.TextValue);
                                    }
                                    _xmlItem.AppendChild(_itemParam);
                                }

                        // A server referenced by an item is added only when its path is not yet
                        // present. Entries from the server tree therefore take precedence, and
                        // each path appears once.
                        if (!serverCollection.Contains(_userData.ServerPath))
                        {
                            // The item's BrowseItem must supply a server whenever its path is not
                            // already in the table, because the server's settings are written
                            // here.
                            IServer _server = _userData.Server;
                            XmlElement _ServerElement = doc.CreateElement("Server");
                            _server.SaveServerInfoToXmlElement(_ServerElement, doc);
                            serverCollection.Add(_userData.ServerPath, _ServerElement);
                        }

                        parent.AppendChild(_xmlItem);
                    }
                }
                #endregion
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Exportiert die angegebene Nodecollection von Alarmen nach CSV
        /// </summary>
        public static bool SaveHistoryToCsv(NodeCollection Nodes)
        {
            #region Parameterprüfung
            // A null or empty list returns false before any dialog is shown.
            if (Nodes == null
                || Nodes.Count <= 0)
                return false;
            #endregion

            #region Speichern
            // Any exception, for example from the dialog, the file or a missing column, is turned
            // into false. The caller cannot tell a failure apart from a cancel.
            try
            {
                System.Windows.Forms.SaveFileDialog _dialog = new System.Windows.Forms.SaveFileDialog();
                _dialog.AddExtension = true;
                _dialog.AutoUpgradeEnabled = true;
                _dialog.CheckFileExists = false;
                _dialog.CheckPathExists = false;
                _dialog.DefaultExt = "*.csv";
                // The default name is "history", then year-month-day, an underscore, and the time
                // as hh.mm.ss. Date parts are not zero-padded and time parts have two digits, so
                // 9:07:03 becomes "_09.07.03".
                _dialog.FileName = "history"
                    + DateTime.Now.Year.ToString()
                    + "-"
                    + DateTime.Now.Month.ToString()
                    + "-"
                    + DateTime.Now.Day.ToString()
                    + "_"
                    + DateTime.Now.Hour.ToString("00")
                    + "."
                    + DateTime.Now.Minute.ToString("00")
                    + "."
                    + DateTime.Now.Second.ToString("00");
                _dialog.Filter = Properties.Resources.HistoryExtension + " (*.csv)|*.csv";
                // Starts in the last used save path from the settings when that folder still
                // exists. This method does not update that setting.
                _dialog.InitialDirectory = Directory.Exists(Properties.Settings.Default.LastUsedSavePath) ? Properties.Settings.Default.LastUsedSavePath : Application.ExecutablePath;
                _dialog.OverwritePrompt = true;
                _dialog.Title = Properties.Resources.MenuHistoryExport;
                _dialog.ValidateNames = true;
                System.Windows.Forms.DialogResult _result = _dialog.ShowDialog();
                if (_result == System.Windows.Forms.DialogResult.OK)
                {
                    string _fileName = _dialog.FileName;

                    // FileMode.Create replaces an existing file. FileShare.None blocks other
                    // access while it is being written.
                    FileStream _fs = new FileStream(_fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                    StreamWriter _writer = new StreamWriter(_fs);
                    //write the title line
                    _writer.WriteLine("source\tserver\tstate\tcondition\tsubcondition\tseverity\tmessage\ttimestamp\tactorid");
                    // Writes one line per node in collection order. Only these top-level nodes are
                    // visited; child nodes are not exported.
                    foreach (MIVEZA.TreeView.Node _node in Nodes)
                    {
                        // Nodes whose UserData is not a ViewPropertyCollection are skipped and
                        // produce no line.
                        ViewPropertyCollection _data = _node.UserData as ViewPropertyCollection;
                        if (_data != null)
                        {
                            StringCollection _nodeElements = new StringCollection();
                            // The nine lookups are in the same order as the header columns, so
                            // changing one requires changing both.
                            _nodeElements.Add(_data["AlarmColumnSource"].TextValue);
                            _nodeElements.Add(_data["AlarmColumnServer"].TextValue);
                            _nodeElements.Add(_data["AlarmColumnState"].TextValue);
                            _nodeElements.Add(_data["AlarmColumnCondition"].TextValue);
                            _nodeElements.Add(_data["AlarmColumnSubcondition"].TextValue);
                            _nodeElements.Add(_data["AlarmColumnSeverity"].TextValue);
                            _nodeElements.Add(_data["AlarmColumnMessage"].TextValue);
                            _nodeElements.Add(_data["AlarmColumnTimestamp"].TextValue);
                            _nodeElements.Add(_data["AlarmColumnActorId"].TextValue);

                            // Fields are joined with tabs, not commas, even though the file has a
                            // .csv extension.
                            string _csvLine = "";
                            for (int i = 0; i < _nodeElements.Count; i++)
                            {
                                // A null or blank value is replaced by "-" so that every line
                                // keeps nine non-empty fields. For example, source "Tank1", server
                                // "Srv" and an empty state give "Tank1", a tab, "Srv", a tab, then
                                // "-".
                                if (_nodeElements[i] == null
                                    || _nodeElements[i].Trim() == "")
                                    _nodeElements[i] = "-";

                                _csvLine += _nodeElements[i];

                                // A tab is written only between fields, so a line ends without a
                                // trailing tab.
                                if (i + 1 < _nodeElements.Count)
                                    _csvLine += "\t";
                            }

                            _writer.WriteLine(_csvLine);
                        }
                    }
                    // Close also closes the underlying FileStream, which releases the file for
                    // other programs.
                    _writer.Flush();
                    _writer.Close();
                    // true is returned only after every line has been written and the file has
                    // been closed.
                    return true;
                }
                else
                    return false;
            }
            catch { return false; }
            #endregion
        }
    }
}
