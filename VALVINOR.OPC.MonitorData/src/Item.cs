/*
 * Represents one OPC data-access item in the monitor. It holds the item's last value and the text
 * forms shown in the view, and it is tied to an OpcFolder that the Server keeps in its
 * FolderCollection under the item's Path. Initialize finds or creates that shared folder and
 * registers the item with it. Disconnect removes the item and disposes the folder when RemoveItem
 * returns true. Reads and writes go through the folder, with writes using the TsCDaItemResult kept
 * in UserData, and an update rate set before any folder exists is held back until Initialize.
 */
using System;
using System.Resources;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using TsOpcNet;
using TsOpcNet.Da;
using TsOpcNet.Da.Common;
using VALVINOR.OPC.Monitor.Auxiliaries;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;

namespace VALVINOR.OPC.MonitorData
{
	[Serializable()]
	public class Item: BrowseItem, IItem, IDisposable, ICloneable
	{
		private OpcFolder folder = null;
		private bool isDisposed = false;
		/// <summary>
		/// Only stored and returned through TriggerSingleUpdate within this class.
		/// </summary>
		private bool triggerSingleUpdate = false;
		private MIVEZA.TreeView.Node node = null;
		private string name = "";
		private string path = "";
		/// <summary>
		/// Guards Initialize and Disconnect so that repeated calls return early instead of
		/// registering or removing the item twice.
		/// </summary>
		private bool isConnected = false;
		private EventHandler dataTypeChanged;
		/// <summary>
		/// Holds its own DataType instance built by the DataType setter, never the caller's object.
		/// </summary>
		private VALVINOR.OPC.Monitor.Auxiliaries.DataType dataType = null;
		private object itemValue;
		private string textValue = "";
		private string textDataType = "";
		private string textQuality = "";
		private string textTimestamp = "";
		private bool errorServer = false;
		private bool errorQuality = false;
		private bool isActive = true;
		/// <summary>
		/// Rate requested through UpdateRate while no folder existed; -1 means none is pending, and
		/// Initialize applies and resets it.
		/// </summary>
		private int setUpdateRate = -1;
		/// <summary>
		/// Last value given to ItemPath, compared on each set to skip forwarding an unchanged path
		/// to the folder.
		/// </summary>
		private string oldItemPath = "";

		//Methods
		public bool ReadValueSync()
		{
			// Before Initialize or after Disconnect there is no folder, so the read reports
			// failure instead of throwing.
			if (folder == null) return false;
			return folder.ReadValueSync(this);
		}

		public bool WriteValue(string NewValue)
		{
			// Empty input is rejected before the writeable check, so it returns false without
			// writing a log message.
			if (NewValue == null || NewValue == "")
				return false;

			if (IsWriteable == false)
			{
				Logger.AddMessage(this, VALVINOR.OPC.MonitorData.Properties.Resources.ItemNotWriteable + " " + this.FullPath, LogLevel.Error);
				return false;
			}

			// A null result from ParseValue is treated as text that could not be converted for
			// this item.
			object value = Common.ParseValue(NewValue, this);
			if (value == null)
				return false;
				
			// The folder writes through the TsCDaItemResult kept in UserData; if UserData holds
			// anything else, the write is refused.
			TsCDaItemResult itemResult = this.UserData as TsCDaItemResult;
			if (itemResult == null)
				return false;

			return folder.WriteValue(value, itemResult);
		}

		/// <summary>
		/// Writes one element by changing it in the current Value array and sending the whole
		/// array. For a Value of int[5] (bounds 0..4), index "4" passes, "5" is out of range and
		/// "x" makes int.Parse throw; both of those return false.
		/// </summary>
		public bool WriteArrayValue(string NewValue, string ArrayIndex)
		{
			if (NewValue == null || NewValue == "")
				return false;

			int arrayIndex = 0;
			try
			{
				arrayIndex = int.Parse(ArrayIndex);
			}
			catch
			{
				return false;
			}
			// A Value that is not an Array becomes null here and is rejected by the bounds check
			// below.
			Array arrayValue = this.Value as Array;

			object value = Common.ParseValue(NewValue, this);
			if (arrayValue == null || value == null || arrayValue.GetLowerBound(0) > arrayIndex || arrayValue.GetUpperBound(0) < arrayIndex)
				return false;
				
			if (IsWriteable == false)
			{
				Logger.AddMessage(this, VALVINOR.OPC.MonitorData.Properties.Resources.ItemNotWriteable + " " + this.FullPath, LogLevel.Error);
				return false;
			}
			
			// SetValue changes the array object that Value refers to, so the element is already
			// changed locally before the write is sent.
			arrayValue.SetValue(value, arrayIndex);

			TsCDaItemResult itemResult = this.UserData as TsCDaItemResult;
			if (itemResult == null)
				return false;

			return folder.WriteValue(arrayValue, itemResult);
		}

		public void Connect(bool Active)
		{
		}

		/// <summary>
		/// Needs a server whose opcDaServer is connected. isConnected is set before any folder
		/// work, so a second call does nothing.
		/// </summary>
		public void Initialize()
		{
			Server server = (Server)this.Server;
			if (server == null || server.opcDaServer.IsConnected == false)
				return;

			if (isConnected == true)
				return;
				
			isConnected = true;

			// On BurTarget servers the item gets an ItemPath property, initialised from the server
			// node's DefaultItemPath property, or empty when the node has none.
			if (server.IsBurTarget == true)
			{
				string defaultPath = "";
				VALVINOR.OPC.Monitor.Auxiliaries.BrowseItem i = server.ServerNode.UserData as VALVINOR.OPC.Monitor.Auxiliaries.BrowseItem;
				if (i != null && i.Properties != null && i.Properties.Contains("DefaultItemPath"))
					defaultPath = i.Properties["DefaultItemPath"].TextValue;
				if (this.Properties == null)
					this.Properties = new ViewPropertyCollection();
				//nur hinzufuegen, falls es noch nicht existiert
				if (this.Properties.Contains("ItemPath") == false)
					this.Properties.Add(new ViewProperty(true, false, "ItemPath", defaultPath, VALVINOR.OPC.MonitorData.Properties.Resources.PropertyItemPath, false, true));
			}
			
			//neue Ordner erstellen falls notwendig, sonst vorhandenen Ordner verwenden
			if (server.FolderCollection.Contains(this.Path) == false)
			{
				// Items with the same Path share one folder; a new folder starts with this item's
				// active state.
				folder = new OpcFolder(this.Server, this.Path, isActive);
				server.FolderCollection.Add(this.Path, folder);
			}
			else
			{
				// The cast yields null if the entry is not an OpcFolder, and the item is then not
				// added anywhere.
				folder = server.FolderCollection[this.Path] as OpcFolder;
			}
			
			//Item zum Ordner hinzufuegen
			if (folder != null)
			{
				folder.AddItem(this, isActive);
				//gespeicherte Updaterate setzen
				if (setUpdateRate != -1)
				{
					// Clearing the pending rate afterwards means later UpdateRate reads come from
					// the folder's ActualUpdateRate.
					folder.SetUpdateRate(setUpdateRate);
					setUpdateRate = -1;
				}
			}
		}

		/// <summary>
		/// Only marks the item for removal in its folder; isConnected and folder stay unchanged, so
		/// Disconnect is still what detaches the item.
		/// </summary>
		public void Shutdown()
		{
			//kein Unregister im Server notwendig, da dies alle Items gemeinsam erledigt
			
			//Item sofort als ungueltig markieren
			if (folder != null && folder.IsDisposed != true)
			{
				folder.PrepareItemToRemove(this);
			}
		}

		/// <summary>
		/// Runs only once per connection. The folder is disposed only when RemoveItem reports true
		/// and the collection still maps this Path, which is why Path must still be the old value
		/// here.
		/// </summary>
		public void Disconnect()
		{
			if (isConnected == false)
				return;
				
			isConnected = false;

			Server server = (Server)this.Server;

			if (folder != null && folder.IsDisposed != true)
			{
				//Item vom Ordner trennen, falls dies der letzte Eintrag ist, Ordner aus Collection entfernen
				if (folder.RemoveItem(this) == true)
				{
					if (server.FolderCollection.Contains(this.Path) == true)
					{
						server.FolderCollection.Remove(this.Path);
						folder.Dispose();
					}
				}
			}
			// Cleared in every case, so reads, writes and rate changes stop reaching the folder
			// until Initialize runs again.
			folder = null;
		}

		//---eigene Item-Methoden
		public Item(bool IsItem, bool IsProperty, string Name, string AdditionalConnectInfo, string DisplayName, IServer Server) {
			//uspringlich vom BrowseItem
			this.IsServer = false;
			this.IsFolder = false;
			this.IsItem = IsItem;
			this.IsProperty = IsProperty;
			this.ServerPath = Server.Name;
			this.Server = Server;

			this.DisplayName = DisplayName;

			// AdditionalConnectInfo only prefixes the name and is itself stored empty; for
			// example, "Line1" and "Temp" give the name "Line1.Temp".
			this.AdditionalConnectInfo = "";
			if (AdditionalConnectInfo == null || AdditionalConnectInfo == "")
				this.name = Name;
			else
				this.name = AdditionalConnectInfo + "." + Name;

			this.path = "";
			this.dataType = null;
			this.errorQuality = false;
			this.errorServer = false;
			this.folder = null;
			// Overrides the field initializer, so a new item starts inactive and Status reports
			// Off until IsActive is set.
			this.isActive = false;
			this.isConnected = false;
			this.isDisposed = false;
			this.itemValue = null;
			this.node = null;
			this.textDataType = "";
			this.textQuality = "";
			this.textTimestamp = "";
			this.textValue = "";

			//urspruenglich hinzugefuegt
			this.IsArray = false;
			this.IsArrayItem = false;

			this.Properties = new ViewPropertyCollection();

			this.UserData = null;

			//ein Item sollte immer sowohl lesbar als auch schreibbar sein
			IsReadable = true;
			IsWriteable = true;
		}

		~Item() {
			// Reuses Dispose, which only clears references and does not detach the item from its
			// folder.
			Dispose();
		}

		public bool IsDisposed {
			get { return this.isDisposed; }
		}

		/// <summary>
		/// The isDisposed flag makes later calls no-ops. The tree node's UserData is cleared so the
		/// node no longer points back at this item.
		/// </summary>
		public void Dispose() {
			try {
				if (this.isDisposed == false) {
					this.isDisposed = true;
					if (this.node != null) {
						this.node.UserData = null;
						this.node = null;
					}
					this.Properties = null;
					this.Server = null;
					this.UserData = null;
					this.folder = null;
				}
			}
			catch(Exception ex) {
				Logger.AddMessage(this, "OPC Item/Dispose in " + this.Name + ", exception: " + ex.Message, LogLevel.Error);
			}
		}

		//---eigene Eigenschaften
		public override string Name {
			// The setter ignores assignments, so the name fixed in the constructor cannot change.
			get { return name; }
			set {
			}
		}

		public override string Path {
			get { return path; }
			set {
				//pruefen, ob Aenderung
				if (path != value)
				{
					//aenderungen im Server umsetzen zB. mit Disconnect und Connect
					if (isConnected == true)
					{
						// Disconnect runs while path still holds the old value, because it finds
						// and removes the folder by Path.
						Disconnect();
						path = value;
						Connect(isActive);
					}
					else
					{
						path = value;	
					}
				}
			}
		}

		public bool TriggerSingleUpdate {
				get { return triggerSingleUpdate; }
				set { triggerSingleUpdate = value; }
		}

		public string TextValue {
			get { return textValue; }
			set { textValue = value; }
		}

		public string TextDataType {
			get { return textDataType; }
			set { textDataType = value; }
		}

		public string TextQuality {
			get { return textQuality; }
			set { textQuality = value; }
		}

		public string TextTimestamp {
			get { return textTimestamp; }
			set { textTimestamp = value; }
		}

		public MIVEZA.TreeView.Node Node {
			get { return node; }
			set { node = value; }
		}

		/// <summary>
		/// The new state is stored even while disconnected, and Initialize later passes it to the
		/// folder with AddItem.
		/// </summary>
		public bool IsActive {
			get { return isActive; }
			set {
				//wenn kein Status-Change, dann nix tun
				if (isActive == value)
					return;

				//Status neu setzen
				isActive = value;

				//wenn fehlender Kontakt zu OPC Server, dann nix mehr machen
				if (folder == null || isConnected == false)
					return;
				
				//Item setActive
				folder.SetItemActive(this, isActive);
			}
		}

		public int UpdateRate {
			// Returns -1 whenever there is no folder, even if a rate is waiting in setUpdateRate.
			get { if (folder != null) return folder.ActualUpdateRate; else return -1; }
			set { 
				if (folder != null) 
					folder.SetUpdateRate(value); 
				else 
					setUpdateRate = value; 
			}
		}
		
		public string ItemPath {
			get { 
				return this.oldItemPath;
			}
			// The value is mirrored into the "ItemPath" view property and forwarded to the folder
			// only when it differs from the previous one; oldItemPath is updated either way.
			set { 
				if (this.oldItemPath != value)
				{
					if (this.Properties == null)
						this.Properties = new ViewPropertyCollection();
					//die Property nur hinzufuegen, wenn sie noch nicht existiert
					if (this.Properties.Contains("ItemPath") == false)
						this.Properties.Add(new ViewProperty(true, false, "ItemPath", value, VALVINOR.OPC.MonitorData.Properties.Resources.PropertyItemPath, false, true));
					else
						this.Properties["ItemPath"].Value = value;
						
					if (folder != null)
						folder.SetItemPath(this, value);
				}
				this.oldItemPath = value;
			}
		}

		public bool IsConnected {
			get { return isConnected; }
		}

		/// <summary>
		/// Add and remove swap the delegate with a compare-exchange loop, retrying when another
		/// thread changed the handler list between the read and the swap, so no subscription is
		/// lost without a lock.
		/// </summary>
		public event EventHandler DataTypeChanged
		{
			add
			{
				EventHandler lastHandler;
				EventHandler newHandler;
				do
				{
					lastHandler = this.dataTypeChanged;
					newHandler = (EventHandler)Delegate.Combine(lastHandler, value);
				}
				while (Interlocked.CompareExchange<EventHandler>(ref this.dataTypeChanged, newHandler, lastHandler) != lastHandler);
			}
			remove
			{
				EventHandler lastHandler;
				EventHandler newHandler;
				do
				{
					lastHandler = this.dataTypeChanged;
					newHandler = (EventHandler)Delegate.Remove(lastHandler, value);
				}
				while (Interlocked.CompareExchange<EventHandler>(ref this.dataTypeChanged, newHandler, lastHandler) != lastHandler);
			}
		}

		/// <summary>
		/// Called only by the DataType setter, and only when the type name really changed.
		/// </summary>
		private void RaiseDataTypeChanged() 
		{
			if (this.dataTypeChanged != null)
				this.dataTypeChanged(this, EventArgs.Empty);    
		}

		public VALVINOR.OPC.Monitor.Auxiliaries.DataType DataType {
			get { return dataType; }
			// Change is judged by ActualType.ToString(). Two different instances both wrapping
			// Int32 count as equal and raise no event. Null and a type with null ActualType both
			// map to "" and are also equal.
			set {
				//Datentyp aktualisieren bei Aenderung
				string oldTypeName = (this.dataType != null && this.dataType.ActualType != null) ? this.dataType.ActualType.ToString(): "";
				string newTypeName = (value != null && value.ActualType != null) ? value.ActualType.ToString(): "";
				
				if (oldTypeName != newTypeName) 
				{
					if (value == null || value.ActualType == null)
					{
						this.dataType = null;
					}
					else
					{
						//Datenwert neu kopieren, da sonst eine Half-Referenz bleibt und die andere geloescht wird
						this.dataType = new VALVINOR.OPC.Monitor.Auxiliaries.DataType(value.ActualType);
						// The provider name is derived from this item after the new type is set,
						// since GetOpcType receives the item itself.
						this.dataType.ProviderName = OpcDataType.GetOpcType(this);
						
						//Ressourcen
						System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VALVINOR.OPC.Monitor.Auxiliaries.Properties.Resources));
						
						//Properties fuer Zahlenformat und BOOL-Format
						if (this.dataType.IsNumeric == true && this.Properties.Contains("NumericFormat") == false)
							this.Properties.Add(new ViewProperty(true, false, "NumericFormat", NumericFormat.Decimal, resources.GetString("PropertyDisplayFormat"), true, true));
						else if (this.dataType.IsBool == true && this.Properties.Contains("BooleanFormat") == false)
							this.Properties.Add(new ViewProperty(true, false, "BooleanFormat", BooleanFormat.Decimal, resources.GetString("PropertyDisplayFormat"), true, true));
					}

					RaiseDataTypeChanged();
				}
			}
		}
		public object Value {
			get { return itemValue; }
			// Formatting uses the current dataType and Properties, so a DataType or format change
			// shows only after Value is assigned again.
			set {
				//Datenwert uebernehmen, falls noetig
				if (itemValue != value)
					itemValue = value;

				//Textvalue aus Datenwert generieren (unabhaengig ob Datenwert gleich oder unterschiedlich ist)
				textValue = VALVINOR.OPC.Monitor.Auxiliaries.Common.FormatValue(itemValue, dataType, this.Properties);
			}
		}

		//Error-Verwaltung
		internal bool ErrorServer {
			get { return errorServer; }
			set { errorServer = value; }
		}
		internal bool ErrorQuality {
			get { return errorQuality; }
			set { errorQuality = value; }
		}
		public bool HasError {
			// Either error source is enough; Status below uses the same test.
			get { return errorQuality || errorServer; }
		}

		public VALVINOR.OPC.Monitor.Auxiliaries.Enums.ElementStatus Status 
		{
			get 
			{
				// Errors take precedence, so an active item with a quality error reports Error
				// rather than On.
				if (this.errorServer || this.errorQuality)
					return VALVINOR.OPC.Monitor.Auxiliaries.Enums.ElementStatus.Error;
					
				if (this.isActive == true)
					return VALVINOR.OPC.Monitor.Auxiliaries.Enums.ElementStatus.On;
					
				return VALVINOR.OPC.Monitor.Auxiliaries.Enums.ElementStatus.Off;
			}
		}
		
		#region ICloneable members
		//---ICloneable-Members
		public object Clone() {
			//Ressourcen
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VALVINOR.OPC.Monitor.Auxiliaries.Properties.Resources));

			// Name already carries any connect prefix, so "" is passed to avoid doubling it.
			// "Line1.Temp" stays "Line1.Temp" instead of becoming "Line1.Line1.Temp".
			Item item = new Item(this.IsItem, this.IsProperty, this.Name, "", this.DisplayName, this.Server);
			
			if (item.Properties == null)
				item.Properties = new ViewPropertyCollection();

			//die Properties uebernehmen
			if (this.Properties != null && this.Properties.Count > 0)
			{
				foreach (ViewProperty property in this.Properties)
				{
					// Each property is cloned, so the copy does not share ViewProperty objects
					// with this item. Path, value, data type and folder are not copied, and the
					// clone starts inactive and disconnected.
					item.Properties.Add((ViewProperty)this.Properties[property.Name].Clone());
				}
			}

			//Status-Anzeigen uebernehmen
			item.ErrorQuality = this.errorQuality;
			item.ErrorServer = this.errorServer;

			item.IsReadable = this.IsReadable;
			item.IsWriteable = this.IsWriteable;

			return item;				
		}
		#endregion
		
		//---IItem-Members
		bool IItem.IsServer {
				// These explicit IItem members forward to the class's own members of the same name
				// and add no logic.
				get { return this.IsServer; }
				set { this.IsServer = value; }
		}

		bool IItem.IsFolder {
				get { return this.IsFolder; }
				set { this.IsFolder = value; }
		}

		bool IItem.IsItem {
				get { return this.IsItem; }
				set { this.IsItem = value; }
		}

		bool IItem.IsProperty {
				get { return this.IsProperty; }
				set { this.IsProperty = value; }
		}

		bool IItem.IsArray {
				get { return this.IsArray; }
				set { this.IsArray = value; }
		}

		bool IItem.IsArrayItem {
				get { return this.IsArrayItem; }
				set { this.IsArrayItem = value; }
		}

		bool IItem.IsReadable {
				get { return this.IsReadable; }
				set { this.IsReadable = value; }
		}

		bool IItem.IsWriteable {
				get { return this.IsWriteable; }
				set { this.IsWriteable = value; }
		}

		string IItem.ServerPath {
				get { return this.ServerPath; }
				set { this.ServerPath = value; }
		}

		string IItem.DisplayName {
				get { return this.DisplayName; }
				set { this.DisplayName = value; }
		}

		string IItem.AdditionalConnectInfo {
				get { return this.AdditionalConnectInfo; }
				set { this.AdditionalConnectInfo = value; }
		}

		VALVINOR.OPC.Monitor.Auxiliaries.IServer IItem.Server {
				get { return this.Server; }
				set { this.Server = value; }
		}

		object IItem.UserData {
				get { return this.UserData; }
				set { this.UserData = value; }
		}

		ViewPropertyCollection IItem.Properties {
				get { return this.Properties; }
				set { this.Properties = value; }
		}
	}//ENde Klasse
}//Ende Namespace
