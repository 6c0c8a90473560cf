using System;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
  #region BrowseItem
  /// <summary>
  /// A BrowseItem holds all properties and methods to manage Servers, Folders, Items and Properties on OPC branches in the OPC server itself.  
  /// </summary>
  [Serializable]
  public class BrowseItem : ICloneable
  {

    #region Variables
    private ViewPropertyCollection properties = null;
    private bool isServer;
    private bool isFolder;
    private bool isItem;
    private bool isProperty;
    private bool isArray;
    private bool isArrayItem;
    /// <summary>
    /// Readable and writeable default to true and are not constructor parameters. That is why Clone
    /// copies them explicitly after construction.
    /// </summary>
    private bool isReadable = true;
    private bool isWriteable = true;
    private string serverPath;
    private string name;
    private string additionalConnectInfo;
    private string displayName;
    private string path;
    private string fullPath;
    private IServer server;
    private object userData;
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    public BrowseItem() { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="IsServer">True tells you that this is a server object.</param>
    /// <param name="IsFolder">True tells you that this is a folder object.</param>
    /// <param name="IsItem">True tells you that this is an item object.</param>
    /// <param name="IsProperty">True tells you that this is a property object.</param>
    /// <param name="IsArray">True tells you that the item is an array.</param>
    /// <param name="IsArrayItem">True tells you that this is an array item object.</param>
    /// <param name="ServerPath">The server where this browsetag is located.</param>
    /// <param name="Name">The fully qualified item or folder name.</param>
    /// <param name="DisplayName">The fully qualified display name.</param>
    /// <param name="Path">The fully qualified item path inside the item array.</param>
    /// <param name="FullPath">The fully qualified item path.</param>
    /// <param name="Server">A reference to the Server object for this browsetag.</param>
    /// <param name="UserData">User data default.</param>
    public BrowseItem(
      bool IsServer,
      bool IsFolder,
      bool IsItem,
      bool IsProperty,
      bool IsArray,
      bool IsArrayItem,
      string ServerPath,
      string Name,
      string DisplayName,
      string Path,
      string FullPath,
      IServer Server,
      object UserData)
    {
      // The six kind flags are stored as given. Nothing here stops several of them being true at
      // once, so callers decide which one applies.
      this.isServer = IsServer;
      this.isFolder = IsFolder;
      this.isItem = IsItem;
      this.isProperty = IsProperty;
      this.isArray = IsArray;
      this.isArrayItem = IsArrayItem;
      this.serverPath = ServerPath;
      this.name = Name;
      this.displayName = DisplayName;
      this.path = Path;
      this.fullPath = FullPath;
      this.server = Server;
      this.userData = UserData;
      // A new item starts without a property collection. Code that reads Properties must allow for
      // null until a caller assigns one.
      this.properties = null;
    }
    #endregion

    #region Properties Area
    /// <summary>
    /// Returns or sets the item properties. The process list visualisation creates an item properties instance and fills it with the his item properties.
    /// </summary>
    public ViewPropertyCollection Properties
    {
      get { return this.properties; }
      set { this.properties = value; }
    }    
    
    /// <summary>
    /// True tells you that this is a server object.
    /// </summary>
    public bool IsServer
    {
      get { return this.isServer; }
      set { this.isServer = value; }
    }

    /// <summary>
    /// True tells you that this is a folder object.
    /// </summary>
    public bool IsFolder
    {
      get { return this.isFolder; }
      set { this.isFolder = value; }
    }

    /// <summary>
    /// True tells you that this is an item object.
    /// </summary>
    public bool IsItem
    {
      get { return this.isItem; }
      set { this.isItem = value; }
    }

    /// <summary>
    /// True tells you that this is a property object.
    /// </summary>
    public bool IsProperty
    {
      get { return this.isProperty; }
      set { this.isProperty = value; }
    }

    /// <summary>
    /// True tells you that this is item is an array.
    /// </summary>
    public bool IsArray
    {
      get { return this.isArray; }
      set { this.isArray = value; }
    }

    /// <summary>
    /// True tells you that this is an array item object.
    /// </summary>
    public bool IsArrayItem
    {
      get { return this.isArrayItem; }
      set { this.isArrayItem = value; }
    }

    /// <summary>
    /// True tells you that this item is readable.
    /// </summary>
    public bool IsReadable
    {
      get { return this.isReadable; }
      set { this.isReadable = value; }
    }

    /// <summary>
    /// True tells you that this item is writeable.
    /// </summary>
    public bool IsWriteable
    {
      get { return this.isWriteable; }
      set { this.isWriteable = value; }
    }

    /// <summary>
    /// The server where this item is located at.
    /// </summary>
    public string ServerPath
    {
      get { return this.serverPath; }
      set { this.serverPath = value; }
    }

    /// <summary>
    /// The fully qualified item name.
    /// </summary>
    public virtual string Name
    {
      get { return this.name; }
      set { this.name = value; }
    }

    /// <summary>
    /// Additional connection information.
    /// </summary>
    public string AdditionalConnectInfo
    {
      get { return this.additionalConnectInfo; }
      set { this.additionalConnectInfo = value; }
    }

    /// <summary>
    /// The fully qualified item name.
    /// </summary>
    public string DisplayName
    {
      get { return this.displayName; }
      set { this.displayName = value; }
    }

    /// <summary>
    /// The type current path.
    /// </summary>
    public virtual string Path
    {
      get { return this.path; }
      set { this.path = value; }
    }

    /// <summary>
    /// The type fully qualified path.
    /// </summary>
    public virtual string FullPath
    {
      get { return this.fullPath; }
      set { this.fullPath = value; }
    }

    /// <summary>
    /// Returns or sets a reference to the server object.
    /// </summary>
    public IServer Server
    {
      get { return this.server; }
      set { this.server = value; }
    }

    /// <summary>
    /// A user data object
    /// </summary>
    public object UserData
    {
      get { return this.userData; }
      set { this.userData = value; }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>The BrowseItem instance.</returns>
    public object Clone()
    {
      new System.ComponentModel.ComponentResourceManager(typeof(VALVINOR.OPC.Monitor.Auxiliaries.Properties.Resources));

      // Server and UserData are copied as references, so the clone and the source share the same
      // server object and user data.
      BrowseItem cl = new BrowseItem(
        this.isServer,
        this.isFolder,
        this.isItem,
        this.isProperty,
        this.isArray,
        this.isArrayItem,
        this.serverPath,
        this.name, 
        this.displayName,
        this.path,
        this.fullPath,
        this.server,
        this.userData);

      // The clone always gets its own non-null collection, even when the source has none.
      cl.properties = new ViewPropertyCollection();
      cl.IsReadable = this.isReadable;
      cl.IsWriteable = this.isWriteable;

      // Only FolderRefreshMode, UpdateRate and AmountRecursiveErrors are carried over, each as a
      // cloned ViewProperty. Any other entries in the source collection are not copied.
      if (this.properties != null)
      {
        if (this.properties.Contains("FolderRefreshMode"))
          cl.Properties.Add((ViewProperty)this.properties["FolderRefreshMode"].Clone());
        if (this.properties.Contains("UpdateRate"))
          cl.Properties.Add((ViewProperty)this.properties["UpdateRate"].Clone());
        if (this.properties.Contains("AmountRecursiveErrors"))
          cl.Properties.Add((ViewProperty)this.properties["AmountRecursiveErrors"].Clone());
      }
      return cl;
    }
    #endregion
  }
  #endregion
}
