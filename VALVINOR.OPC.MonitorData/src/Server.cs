/*
 * Wraps one OPC server in a monitoring UI, holding a data access (DA) connection, an alarms and
 * events (AE) connection, or both, through the TsOpcNet client classes. Both constructors funnel
 * into InitServer, which connects each requested role, builds the server's tree node and starts a
 * BackgroundWorker that browses the address space into item, alarm and event child nodes. Those
 * nodes are attached only in RunWorkerCompleted. AE notifications arrive in SubscriptionChanged
 * and are turned into property collections raised as history, event and alarm notifications.
 * Status handlers and GetStatus switch the server node's icon between ok, partial and error, and
 * push the error flag to the items held in the shared folder collection through SetServerError.
 * Dispose cancels browsing, closes the OPC connections on a separate thread with a three-second
 * limit and detaches the node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using MIVEZA.TreeView;
using TreeView = MIVEZA.TreeView;

using VALVINOR.OPC.Monitor.Auxiliaries;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;

using TsOpcNet;
using TsOpcNet.Da;
using TsOpcNet.Ae;

namespace VALVINOR.OPC.MonitorData
{
	/// <summary>
	/// Besides IServer, Clone always throws NotSupportedException, and Dispose is reachable both
	/// directly and from the finalizer, guarded so that it runs once.
	/// </summary>
	public class Server : IServer, System.ICloneable, System.IDisposable
	{
		/// <summary>
		/// Shared by every instance; it maps property keys to localized headings and is filled on
		/// the first AE initialisation, before any subscription exists, so the lookups in
		/// SubscriptionChanged find their keys.
		/// </summary>
		private static Dictionary<string, string> eventProperties = null;
		/// <summary>
		/// Stays null when the DA role is not requested, when its construction throws before
		/// assignment, or after DisposeServerInstances has closed it.
		/// </summary>
		internal TsCDaServer opcDaServer;
		/// <summary>
		/// Reused for every DA browse; InitServer and RefreshTree reapply the property flags from
		/// Settings.ShowOpcProperties before each browse.
		/// </summary>
		private TsCDaBrowseFilters filters = new TsCDaBrowseFilters();
		/// <summary>
		/// Static counter shared by all servers and incremented on every subscription attempt,
		/// including failed ones; it is added to the time-based client handle.
		/// </summary>
		private static int subscriptionID = 0;
		private TsCAeServer opcAeServer;
		/// <summary>
		/// True only after CreateAeSubscription succeeds. Connect resets it, and so does GetStatus
		/// when the AE server is not running, which makes the next GetStatus create the
		/// subscription again.
		/// </summary>
		private bool aeSubscriptionConnected = false;
		private BackgroundWorker backgroundWorker;
		/// <summary>
		/// Used as a one-shot delay: the Tick handler stops it before doing anything.
		/// </summary>
		private System.Windows.Forms.Timer tmrRefreshAeSubscription;

		/// <summary>
		/// Keys are folder names and values are OpcFolder instances, as RemoveItems checks with
		/// Contains(folder.name); Dispose sets this to null.
		/// </summary>
		private Hashtable folderCollection = new Hashtable();

		#region Public events
		/// <summary>
		/// Loaded once, when the class is first used, from the executable's directory; the XML
		/// constructor resolves stored enum types by name in this assembly.
		/// </summary>
		private static System.Reflection.Assembly auxAssembly = System.Reflection.Assembly.LoadFrom(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "VALVINOR.OPC.Monitor.Auxiliaries.dll"));

		/// <summary>
		/// Explicit backing field so the raise methods can test for subscribers and invoke the
		/// handler list directly.
		/// </summary>
		private VALVINOR.OPC.Monitor.Auxiliaries.ItemChangedEventHandler ValueChangedEvent;
		public event VALVINOR.OPC.Monitor.Auxiliaries.ItemChangedEventHandler ValueChanged
		{
			add { ValueChangedEvent += value; }
			remove { ValueChangedEvent -= value; }
		}
		/// <summary>
		/// Does nothing without subscribers; otherwise all handlers receive this server and one
		/// argument object wrapping the given array.
		/// </summary>
		internal void RaiseValueChanged(Item[] items)
		{
			if (ValueChangedEvent != null)
			{
				VALVINOR.OPC.Monitor.Auxiliaries.ItemChangedEventArgs args = new VALVINOR.OPC.Monitor.Auxiliaries.ItemChangedEventArgs(items);
				ValueChangedEvent(this, args);
			}
		}
		private VALVINOR.OPC.Monitor.Auxiliaries.ItemChangedEventHandler ErrorChangedEvent;
		public event VALVINOR.OPC.Monitor.Auxiliaries.ItemChangedEventHandler ErrorChanged
		{
			add { ErrorChangedEvent += value; }
			remove { ErrorChangedEvent -= value; }
		}
		/// <summary>
		/// Called from SetServerError and ConnectNewItems with the items whose error state changed
		/// or failed to connect.
		/// </summary>
		internal void RaiseErrorChanged(Item[] items)
		{
			if (ErrorChangedEvent != null)
			{
				VALVINOR.OPC.Monitor.Auxiliaries.ItemChangedEventArgs args = new VALVINOR.OPC.Monitor.Auxiliaries.ItemChangedEventArgs(items);
				ErrorChangedEvent(this, args);
			}
		}
		/// <summary>
		/// Receives every AE notification batch, whatever the event type.
		/// </summary>
		private VALVINOR.OPC.Monitor.Auxiliaries.EventNotificationEventHandler HistoryNotificationEvent;
		public event VALVINOR.OPC.Monitor.Auxiliaries.EventNotificationEventHandler HistoryNotification
		{
			add { HistoryNotificationEvent += value; }
			remove { HistoryNotificationEvent -= value; }
		}
		/// <summary>
		/// Receives only the simple and tracking events of a batch.
		/// </summary>
		private VALVINOR.OPC.Monitor.Auxiliaries.EventNotificationEventHandler EventNotificationEvent;
		public event VALVINOR.OPC.Monitor.Auxiliaries.EventNotificationEventHandler EventNotification
		{
			add { EventNotificationEvent += value; }
			remove { EventNotificationEvent -= value; }
		}
		/// <summary>
		/// Receives only the condition events of a batch.
		/// </summary>
		private VALVINOR.OPC.Monitor.Auxiliaries.EventNotificationEventHandler AlarmNotificationEvent;
		public event VALVINOR.OPC.Monitor.Auxiliaries.EventNotificationEventHandler AlarmNotification
		{
			add { AlarmNotificationEvent += value; }
			remove { AlarmNotificationEvent -= value; }
		}
		#endregion

		#region Public properties
		/// <summary>
		/// The same Hashtable instance as the field, so callers share and modify the live
		/// collection.
		/// </summary>
		internal Hashtable FolderCollection
		{
			get { return this.folderCollection; }
		}
		private MIVEZA.TreeView.Node serverNode;
		/// <summary>
		/// Root node of this server in the tree; its UserData is the server BrowseItem created in
		/// InitServer, and Dispose sets it to null.
		/// </summary>
		public MIVEZA.TreeView.Node ServerNode
		{
			get { return this.serverNode; }
		}
		private MIVEZA.TreeView.Node itemNode;
		/// <summary>
		/// Built on the worker thread by backgroundWorker_DoWork and attached to serverNode only in
		/// RunWorkerCompleted; it stays null when the DA browse fails or is cancelled.
		/// </summary>
		public MIVEZA.TreeView.Node ItemNode
		{
			get { return this.itemNode; }
		}
		private MIVEZA.TreeView.Node alarmNode;
		public MIVEZA.TreeView.Node AlarmNode
		{
			get { return this.alarmNode; }
		}
		private MIVEZA.TreeView.Node eventNode;
		public MIVEZA.TreeView.Node EventNode
		{
			get { return this.eventNode; }
		}
		private string name = "";
		public string Name
		{
			get { return this.name; }
		}
		private string serverName = "";
		public string ServerName
		{
			get { return this.serverName; }
		}
		private string location = "";
		public string Location
		{
			get { return this.location; }
		}
		private string description = "";
		public string Description
		{
			get { return this.description; }
		}
		public string Provider
		{
			get { return "OPC"; }
		}
		/// <summary>
		/// InitServer resets this to empty and then takes VendorInfo from the first role whose
		/// status was read, DA before AE.
		/// </summary>
		private string vendor = "";
		public string Vendor
		{
			get { return this.vendor; }
		}
		private bool isDataServer = false;
		public bool IsDataServer
		{
			get { return this.isDataServer; }
		}
		private bool isAlarmServer = false;
		public bool IsAlarmServer
		{
			get { return this.isAlarmServer; }
		}
		/// <summary>
		/// The vendor check ignores case only for the name "LORNERO"; the other vendor and
		/// server-name checks are exact.
		/// </summary>
		public bool IsBurTarget
		{
			get
			{
				// A null vendor gives false even when the server name would match; vendor is null
				// only if a status returned null VendorInfo.
				if (this.vendor != null) {
					if ((this.vendor.ToUpper().Contains("LORNERO")) || (this.vendor.Contains("B&R")) || (this.serverName == "VALVINOR.OPC.Server_AR") || (this.serverName == "APROL.OPC"))
					{
						return true;
					}
					else
					{
						return false;
					}
				} else {
					return false;
				}
			}
		}
		/// <summary>
		/// Because IsBurTarget already accepts that server name, this is true exactly when vendor
		/// is not null and the server name matches.
		/// </summary>
		public bool IsAprolTarget
		{
			get
			{
				if (this.IsBurTarget && (this.serverName == "APROL.OPC"))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Set during InitServer and read by the status handlers to choose between the partial and
		/// ok icons; the handlers themselves never change it.
		/// </summary>
		internal bool serverError = false;
		#endregion


		// Save server parameters and properties to file element
		public void SaveServerInfoToXmlElement(XmlElement xe, XmlDocument doc)
		{
			xe.SetAttribute("Name", this.Name);
			xe.SetAttribute("Provider", this.Provider);

			XmlElement xelParameter = doc.CreateElement("ServerParameter");
			xelParameter.SetAttribute("Name", "ServerName");
			xelParameter.SetAttribute("Value", this.ServerName);
			xe.AppendChild(xelParameter);

			xelParameter = doc.CreateElement("ServerParameter");
			xelParameter.SetAttribute("Name", "Location");
			xelParameter.SetAttribute("Value", this.Location);
			xe.AppendChild(xelParameter);

			xelParameter = doc.CreateElement("ServerParameter");
			xelParameter.SetAttribute("Name", "DA");
			xelParameter.SetAttribute("Value", this.isDataServer.ToString());
			xe.AppendChild(xelParameter);

			xelParameter = doc.CreateElement("ServerParameter");
			xelParameter.SetAttribute("Name", "AE");
			xelParameter.SetAttribute("Value", this.isAlarmServer.ToString());
			xe.AppendChild(xelParameter);

			// The is-test also rules out null, so only a BrowseItem user data is read.
			if ((this.ServerNode != null) && (this.ServerNode.UserData != null) && (this.ServerNode.UserData is BrowseItem))
			{
				BrowseItem serverItem = this.ServerNode.UserData as BrowseItem;
				if ((serverItem.Properties != null) && (serverItem.Properties.Count > 0))
				{
					foreach (ViewProperty property in serverItem.Properties)
					{
						if (property.StoreToXml)
						{
							XmlElement xelProperty = doc.CreateElement("ServerProperty");
							xelProperty.SetAttribute("Name", property.Name);

							// Enums are stored as their integer value plus the type's short name;
							// the loader rebuilds the type as a nested type of Enums from that
							// name.
							if (property.ValueIsEnum)
							{
								// Unboxing to int succeeds only for enums whose underlying type is
								// int.
								string enumValue = ((int)property.Value).ToString();
								xelProperty.SetAttribute("Value", enumValue);
								xelProperty.SetAttribute("Type", property.Type.Name);
							}
							else
							{
								// Bool and string keep their full type name, which the loader
								// compares against typeof(bool) and typeof(string).
								if ((property.Type == typeof(bool)) || (property.Type == typeof(string)))
								{
									xelProperty.SetAttribute("Value", property.TextValue);
									xelProperty.SetAttribute("Type", property.Type.FullName);
								}
								else if (property.Type.IsValueType)
								{
									xelProperty.SetAttribute("Value", property.TextValue);
									xelProperty.SetAttribute("Type", typeof(int).FullName);
								}
								// A property of a reference type other than string passes neither
								// test above and gets a Value attribute but no Type attribute.
								xelProperty.SetAttribute("Value", property.TextValue);
							}

							xe.AppendChild(xelProperty);
						}
					}
				}
			}
		}


		// Create new Server object from File ELement
		public Server(XmlElement ServerElement, bool BrowseServer, string fileVersion)
		{
			string _ServerName = "";
			string _Location = "";
			bool _IsDataServer = false;
			bool _IsAlarmServer = false;
			ViewPropertyCollection serverProps = new ViewPropertyCollection();

			// Gives each loaded property its localized label under the resource key "Property"
			// plus the property name.
			ComponentResourceManager rm = new ComponentResourceManager(typeof(VALVINOR.OPC.MonitorData.Properties.Resources));

			if (fileVersion == "1.1")
			{
				XmlNodeList xelServerProperties = ServerElement.GetElementsByTagName("ServerProperty");
				foreach (XmlElement xelProperty in xelServerProperties)
				{
					string propertyName = xelProperty.GetAttribute("Name");
					string propertyValue = xelProperty.GetAttribute("Value");
					// GetAttribute returns an empty string for a missing attribute, so an element
					// without Name simply matches no case and is ignored.
					if (propertyName != null)
					{
						switch (propertyName)
						{
							case "ServerName": _ServerName = propertyValue; break;
							case "Location": _Location = propertyValue; break;
							// The value is trimmed and upper-cased first, so " true " yields true;
							// any other text, including an empty string, yields false.
							case "DA": _IsDataServer = (propertyValue.Trim().ToUpper() == "TRUE") ? true : false; break;
							case "AE": _IsAlarmServer = (propertyValue.Trim().ToUpper() == "TRUE") ? true : false; break;
						}
					}
				}
			}
			else
			{
				XmlNodeList xelServerParameters = ServerElement.GetElementsByTagName("ServerParameter");
				foreach (XmlElement xelParameter in xelServerParameters)
				{
					string parameterName = xelParameter.GetAttribute("Name");
					string parameterValue = xelParameter.GetAttribute("Value");
					if (parameterName != null)
					{
						// If a parameter name repeats, the last occurrence wins, because each case
						// simply overwrites the local.
						switch (parameterName)
						{
							case "ServerName": _ServerName = parameterValue; break;
							case "Location": _Location = parameterValue; break;
							case "DA": _IsDataServer = (parameterValue.Trim().ToUpper() == "TRUE") ? true : false; break;
							case "AE": _IsAlarmServer = (parameterValue.Trim().ToUpper() == "TRUE") ? true : false; break;
						}
					}
				}

				XmlNodeList xelProperties = ServerElement.GetElementsByTagName("ServerProperty");
				foreach (XmlElement xelProperty in xelProperties)
				{
					string propertyName = xelProperty.GetAttribute("Name");
					string propertyValue = xelProperty.GetAttribute("Value");
					string propertyType = xelProperty.GetAttribute("Type");

					// The Type attribute selects the branch; an empty or unknown type name falls
					// through to the enum branch at the end.
					if (propertyType == typeof(bool).FullName)
					{
						// Unlike the DA and AE flags, this value is not trimmed, so " true" gives
						// false.
						bool propVal = (propertyValue.ToUpper() == "TRUE") ? true : false;
						serverProps.Add(new ViewProperty(true, false, propertyName, propVal, rm.GetString("Property" + propertyName), false, true));
					}
					else if (propertyType == typeof(string).FullName)
					{
						serverProps.Add(new ViewProperty(true, false, propertyName, propertyValue, rm.GetString("Property" + propertyName), false, true));
					}
					else if (propertyType == typeof(int).FullName)
					{
						int myInt = 0;
						// A value that does not parse is logged and the property is skipped; the
						// other properties still load.
						bool retVal = int.TryParse(propertyValue, out myInt);
						if (retVal)
						{
							serverProps.Add(new ViewProperty(true, false, propertyName, myInt, rm.GetString("Property" + propertyName), false, true));
						}
						else
						{
							Logger.AddMessage("FileHandling/Server", "Could not load property " + propertyName + ", value could not be parsed", LogLevel.Error);
						}
					}
					else
					{
						try
						{
							int myEnum = 0;
							bool retVal = int.TryParse(propertyValue, out myEnum);
							if (retVal)
							{
								// Assembly.CreateInstance returns null when the nested type is not
								// found, and calling GetType on that throws into the catch below,
								// which logs the property and skips it.
								Type typeEnum = auxAssembly.CreateInstance("VALVINOR.OPC.Monitor.Auxiliaries.Enums+" + propertyType).GetType();
								// Enum.ToObject accepts any integer, including one that matches no
								// named member.
								object enumValue = Enum.ToObject(typeEnum, myEnum);

								serverProps.Add(new ViewProperty(true, false, propertyName, enumValue, rm.GetString("Property" + propertyName), true, true));
							}
							else
							{
								Logger.AddMessage("FileHandling/Server", "Could not load property " + propertyName + ", enum value could not be parsed", LogLevel.Error);
							}
						}
						catch
						{
							Logger.AddMessage("FileHandling/Server", "Could not load property " + propertyName + ", enum could not be instantiated", LogLevel.Error);
						}
					}
				}
			}

			// Any failure inside InitServer is logged and reported through its bool result, which
			// is discarded here, so the caller receives the object even then.
			InitServer(_ServerName, _Location, _IsDataServer, _IsAlarmServer, BrowseServer, serverProps);
		}


		// Create new Server object for connecting
		public Server(string ServerName, string Location, bool IsDataServer, bool IsAlarmServer, bool BrowseServer)
		{
			// Used when a new server is added interactively; there are no stored properties, so
			// the server BrowseItem starts without a property collection.
			this.InitServer(ServerName, Location, IsDataServer, IsAlarmServer, BrowseServer, null);
		}


		// Server destructor
		~Server()
		{
			Logger.AddMessage(this, "OPC server destructor: " + this.name, LogLevel.Debug);
			this.Dispose();
		}


		// Init server object
		private bool InitServer(string ServerName, string Location, bool IsDataServer, bool IsAlarmServer, bool BrowseServer, ViewPropertyCollection serverProps)
		{
			try
			{
				// Empty server name, empty location, or neither role requested throws into the
				// outer catch, so no ServerAdded event is raised.
				if (((ServerName == "") || (Location == "")) || ((!IsDataServer) && (!IsAlarmServer)))
				{
					throw new Exception("Cannot init OPC server, invalid parameters");
				}

				// Despite their names these flags are false only for a requested role whose server
				// reports Running; an unrequested role keeps true, and a requested role is set
				// back to true when its state is not Running or its connection throws. The tests
				// at 544 and 551 read them that way.
				bool daConnected = true;
				bool aeConnected = true;

				// Created before any connection attempt so that RefreshTree and Dispose can use it
				// even when both connections fail.
				this.backgroundWorker = new BackgroundWorker();
				this.backgroundWorker.WorkerReportsProgress = false;
				this.backgroundWorker.WorkerSupportsCancellation = true;
				this.backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
				this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);

				this.name = "OPC://" + Location + "/" + ServerName;
				this.serverName = ServerName;
				this.location = Location;
				this.isDataServer = IsDataServer;
				this.isAlarmServer = IsAlarmServer;
				this.vendor = "";

				// The node starts with the error icon; the decision at 551 replaces it once the
				// connections have been evaluated.
				this.serverNode = new TreeView.Node(false, (int)BitmapImageIndices.ServerError, this.name);
				// The server itself is passed twice, as owner and as user data, so the node's
				// BrowseItem leads back to this instance.
				BrowseItem serverItem = new BrowseItem(true, false, false, false, false, false, this.name, this.serverName, "", this.name, this.name, this, this);
				this.serverNode.UserData = serverItem;
				if ((serverProps != null) && (serverProps.Count > 0))
				{
					serverItem.Properties = serverProps;
				}

				// The wait placeholder makes the node expandable while browsing runs;
				// RunWorkerCompleted clears it. Without browsing the node is not expandable at
				// all.
				if (BrowseServer)
				{
					this.serverNode.Nodes.Add(new TreeView.Node(true, (int)BitmapImageIndices.Wait, Properties.Resources.ServerWaitMessage));
				}
				else
				{
					this.serverNode.IsExpandable = false;
				}

				// Built once from the location and used for both the DA and AE connections.
				TsOpcComputerInfo computerInfo = new TsOpcComputerInfo(this.location);

				this.serverError = false;

				// connect DA server
				if (this.isDataServer)
				{
					daConnected = false;

					try
					{
						this.opcDaServer = new TsOpcNet.Da.TsCDaServer();
						this.opcDaServer.Connect(this.serverName, computerInfo);
						TsCDaServerStatus opcStatus = this.opcDaServer.GetStatus();
						// Status polling and its handler are enabled only after the first
						// GetStatus, so a failure in Connect or GetStatus leaves no handler
						// attached.
						this.opcDaServer.StatusRefreshRate = 1000;
						this.opcDaServer.ServerStatusChanged += new TsCDaGetStatusHandler(opcDaServer_ServerStatusChanged);

						if (opcStatus.ServerState != TsCDaServerState.Running)
						{
							daConnected = true;
						}
						// The DA role runs first, so a combined server takes its vendor from the
						// DA status.
						if (this.vendor == "")
						{
							this.vendor = opcStatus.VendorInfo;
						}

						// Browsing returns all elements; OPC properties and their values are
						// requested only when the settings show properties.
						this.filters.BrowseFilter = TsCDaBrowseFilter.All;
						if (!Settings.ShowOpcProperties)
						{
							this.filters.ReturnAllProperties = false;
							this.filters.ReturnPropertyValues = false;
						}
						else
						{
							this.filters.ReturnAllProperties = true;
							this.filters.ReturnPropertyValues = true;
						}
					}
					catch (Exception exc)
					{
						Logger.AddMessage(this, "OPC DA server could not be instanciated: " + this.name + ", message: " + exc.Message, LogLevel.Error);
						this.serverError = true;
						daConnected = true;
					}
				}


				// connect AE server
				if (this.isAlarmServer)
				{
					aeConnected = false;

					try
					{
						// Filled only once per process by the first AE server; later instances
						// reuse it.
						if (Server.eventProperties == null)
						{
							Server.eventProperties = new Dictionary<string, string>();
							Server.eventProperties.Add("AlarmColumnSource", Properties.Resources.EventProperty_Source);
							Server.eventProperties.Add("AlarmColumnServer", Properties.Resources.EventProperty_Server);
							Server.eventProperties.Add("AlarmColumnState", Properties.Resources.EventProperty_State);
							Server.eventProperties.Add("AlarmColumnCondition", Properties.Resources.EventProperty_Condition);
							Server.eventProperties.Add("AlarmColumnSubcondition", Properties.Resources.EventProperty_Subcondition);
							Server.eventProperties.Add("AlarmColumnSeverity", Properties.Resources.EventProperty_Severity);
							Server.eventProperties.Add("AlarmColumnMessage", Properties.Resources.EventProperty_Message);
							Server.eventProperties.Add("AlarmColumnTimestamp", Properties.Resources.EventProperty_Timestamp);
							Server.eventProperties.Add("AlarmColumnActorId", Properties.Resources.EventProperty_ActorId);
							Server.eventProperties.Add("AlarmPropertyAckRequired", Properties.Resources.EventProperty_AckRequired);
							Server.eventProperties.Add("AlarmPropertyChangeMask", Properties.Resources.EventProperty_ChangeMask);
							Server.eventProperties.Add("AlarmPropertyClientHandle", Properties.Resources.EventProperty_ClientHandle);
							Server.eventProperties.Add("AlarmPropertyCookie", Properties.Resources.EventProperty_Cookie);
							Server.eventProperties.Add("AlarmPropertyEventCategory", Properties.Resources.EventProperty_EventCategory);
							Server.eventProperties.Add("AlarmPropertyEventType", Properties.Resources.EventProperty_EventType);
							Server.eventProperties.Add("AlarmPropertyQuality", Properties.Resources.EventProperty_Quality);
						}

						this.opcAeServer = new TsCAeServer();
						this.opcAeServer.Connect(this.serverName, computerInfo);
						TsCAeServerStatus opcStatus = this.opcAeServer.GetStatus();
						this.opcAeServer.StatusRefreshRate = 1000;
						this.opcAeServer.ServerStatusChanged += new TsCAeGetStatusHandler(opcAeServer_ServerStatusChanged);

						if (opcStatus.ServerState != TsCAeServerState.Running)
						{
							aeConnected = true;
						}
						if (this.vendor == "")
						{
							this.vendor = opcStatus.VendorInfo;
						}

						// create AE subscription
						bool subscriptionResult = this.CreateAeSubscription();
						if (!subscriptionResult)
						{
							if (serverItem.Properties == null)
							{
								serverItem.Properties = new ViewPropertyCollection();
							}
							if (serverItem.Properties.Contains("errorOpcAeSubscription") == false)
							{
								serverItem.Properties.Add(new ViewProperty(false, "errorOpcAeSubscription", Properties.Resources.ServerError, Properties.Resources.ServerErrorAeSubscription, null));
							}
							this.serverError = true;
							aeConnected = true;
						}
					}
					catch (Exception exc)
					{
						Logger.AddMessage(this, "OPC A&E server could not be instanciated: " + this.name + ", message: " + exc.Message, LogLevel.Error);

						this.serverError = true;
						aeConnected = true;
					}
				}


				// browse OPC tree first time
				if (BrowseServer)
				{
					// Browsing starts only when at least one requested role is running; otherwise
					// the wait placeholder stays until RefreshTree replaces it.
					if ((!daConnected) || (!aeConnected))
					{
						backgroundWorker.RunWorkerAsync();
					}
				}


				// Example: with DA and AE both requested and only DA running, daConnected is false
				// and aeConnected true, giving the partial path with the Server icon. With only DA
				// requested and running, aeConnected keeps its true default but the inner test
				// requires isAlarmServer, so the ok path is taken. With no requested role running,
				// the else branch sets the error icon.
				if ((!aeConnected) || (!daConnected))
				{
					if (((this.isDataServer && (daConnected != false)) || (this.isAlarmServer && (aeConnected != false))))
					{
						// partly connected => error
						this.serverError = true;
						if (this.serverNode.BitmapIndex != (int)BitmapImageIndices.Server)
						{
							this.serverNode.BitmapIndex = (int)BitmapImageIndices.Server;
						}
					}
					else
					{
						// all connected
						this.serverError = false;
						if (this.serverNode.BitmapIndex != (int)BitmapImageIndices.ServerOk)
						{
							this.serverNode.BitmapIndex = (int)BitmapImageIndices.ServerOk;
						}
					}

					// The bold font and the DefaultItemPath property are applied only when at
					// least one role is running, since vendor is read from a status.
					if (this.IsBurTarget)
					{
						this.serverNode.CellStyles = new CellStyleCollection();
						TreeView.CellStyle myCellStyle = new TreeView.CellStyle();
						myCellStyle.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
						this.serverNode.CellStyles.Add(myCellStyle);

						if (serverItem.Properties == null)
						{
							serverItem.Properties = new ViewPropertyCollection();
						}
						// Contains prevents a duplicate when the property was already loaded from
						// XML.
						if (serverItem.Properties.Contains("DefaultItemPath") == false)
						{
							serverItem.Properties.Add(new ViewProperty(true, false, "DefaultItemPath", "", Properties.Resources.PropertyDefaultItemPath, false, true));
						}
					}

					Logger.AddMessage(this, "OPC InitServer / connected: " + this.name, LogLevel.Debug);
					// Both outcomes raise ServerAdded and return true, so an unreachable server
					// still appears in the application.
					GlobalEvents.RaiseServerAdded(this);
					return true;
				}
				else
				{
					this.serverError = true;
					if (this.serverNode.BitmapIndex != (int)BitmapImageIndices.ServerError)
					{
						this.serverNode.BitmapIndex = (int)BitmapImageIndices.ServerError;
					}

					Logger.AddMessage(this, "OPC InitServer / NOT connected, but added: " + this.name, LogLevel.Debug);
					GlobalEvents.RaiseServerAdded(this);
					return true;
				}
			}
			catch (Exception exc)
			{
				Logger.AddMessage(this, "OPC InitServer / error: " + exc.Message, LogLevel.Error);
				return false;
			}
		}


		#region Subscriptions
		/// <summary>
		/// Returns true at once when a subscription already exists. Otherwise it subscribes to all
		/// attributes of the first condition category, hooks SubscriptionChanged and schedules one
		/// refresh; on any exception the failure is logged and false is returned.
		/// </summary>
		private bool CreateAeSubscription()
		{
			if (!this.aeSubscriptionConnected)
			{
				try
				{
					Server.subscriptionID++;

					TsCAeSubscriptionState subState = new TsCAeSubscriptionState();
					subState.Active = true;
					subState.BufferTime = 0;
					subState.MaxSize = 0;
					// Example: at 01:00:00.5 with the counter at 2, the handle is 3600.5 + 2 =
					// 3602.5.
					subState.ClientHandle = DateTime.Now.TimeOfDay.TotalSeconds + subscriptionID;
					subState.Name = "everything";

					// Only condition categories are queried; an empty or null answer throws, so
					// the subscription is not created.
					TsCAeCategory[] categories = this.opcAeServer.QueryEventCategories((int)TsCAeEventType.Condition);
					if ((categories == null) || (categories.Length <= 0))
					{
						throw new Exception("could not query event categories");
					}

					TsCAeAttribute[] eventAttrs = null;
					// Only the first category's attributes are selected, and the same category ID
					// is passed to SelectReturnedAttributes below.
					eventAttrs = this.opcAeServer.QueryEventAttributes(categories[0].ID);

					int[] attrsId = new int[eventAttrs.Length];
					for (int i = 0; i < (eventAttrs.Length); i++)
					{
						attrsId[i] = eventAttrs[i].ID;
					}

					TsCAeSubscription mySubscription = (TsCAeSubscription)opcAeServer.CreateSubscription(subState);
					mySubscription.EventChanged += new TsCAeEventChangedHandler(SubscriptionChanged);
					mySubscription.SelectReturnedAttributes(categories[0].ID, attrsId);

					// A new Windows Forms timer is created on each successful call; its Tick runs
					// on the UI thread about 100 ms later and fires once.
					this.tmrRefreshAeSubscription = new System.Windows.Forms.Timer();
					this.tmrRefreshAeSubscription.Interval = 100;
					this.tmrRefreshAeSubscription.Tick += new EventHandler(tmrRefreshAeSubscription_Tick);
					this.tmrRefreshAeSubscription.Start();

					this.aeSubscriptionConnected = true;
				}
				catch (Exception exc)
				{
					Logger.AddMessage(this, "Could not create OPC alarm subscription: " + this.name + ", message: " + exc.Message, LogLevel.Error);
					this.aeSubscriptionConnected = false;
				}
			}

			return this.aeSubscriptionConnected;
		}

		private void tmrRefreshAeSubscription_Tick(object sender, EventArgs e)
		{
			// Stopping first makes this a one-shot tick; every subscription on the AE server is
			// then refreshed, and the resulting notifications arrive through SubscriptionChanged.
			this.tmrRefreshAeSubscription.Stop();

			if ((this.opcAeServer != null) && (this.opcAeServer.Subscriptions != null) && (this.opcAeServer.Subscriptions.Count > 0))
			{
				foreach (TsCAeSubscription _subscription in this.opcAeServer.Subscriptions)
				{
					_subscription.Refresh();
				}
			}
		}
		#endregion

		// one tree bulding thread has finished
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (this.serverNode != null)
			{
				this.serverNode.Control.BeginUpdate();

				this.serverNode.Nodes.Clear();
				if (!e.Cancelled)
				{
					try
					{
						if (itemNode != null)
						{
							this.serverNode.Nodes.Add(this.itemNode);
						}

						if (this.alarmNode != null)
						{
							this.serverNode.Nodes.Add(this.alarmNode);
						}
						if (eventNode != null)
						{
							this.serverNode.Nodes.Add(this.eventNode);
						}

						// Sorting runs on the whole tree control, not only on this server's
						// children.
						this.serverNode.Control.SortNodes(null, true, 0);

						// Collapsing and then expanding leaves this server's first level visible
						// and all deeper levels closed.
						this.serverNode.CollapseAll();
						this.serverNode.Expand();
					}
					catch
					{ }
				}

				this.serverNode.Control.EndUpdate();
			}
		}


		// browse items
		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// browse data access items
				if (this.isDataServer)
				{
					this.itemNode = new TreeView.Node(false, (int)BitmapImageIndices.Items, Properties.Resources.ServerItems);
					try
					{
						BrowseDataServer(itemNode, this.filters);
					}
					catch
					{
						this.itemNode = null;
						Logger.AddMessage(this, "Error while browsing data items of server " + this.name, LogLevel.Error);
					}
				}


				// browse alarms & events
				if (this.isAlarmServer)
				{
					this.alarmNode = new TreeView.Node(false, (int)BitmapImageIndices.Alarms, Properties.Resources.ServerAlarms);
					this.eventNode = new TreeView.Node(false, (int)BitmapImageIndices.Events, Properties.Resources.ServerEvents);
					BrowseAlarmServer(this.alarmNode, "");
					BrowseEventServer(this.eventNode);
				}
			}
			catch
			{
				this.itemNode = null;
				this.alarmNode = null;
				this.eventNode = null;

				e.Cancel = true;
				Logger.AddMessage(this, "Error while browsing server " + this.name, LogLevel.Error);
			}
			finally
			{
				// abort browse process, if background thread cancellation is pending
				if (backgroundWorker.CancellationPending)
				{
					this.itemNode = null;
					this.alarmNode = null;
					this.eventNode = null;

					e.Cancel = true;
				}
			}
		}


		// event notification from AE server
		public void SubscriptionChanged(TsCAeEventNotification[] events, bool refresh, bool lastRefresh)
		{
			if ((this.EventNotificationEvent != null) || (this.AlarmNotificationEvent != null) || (this.HistoryNotificationEvent != null))
			{
				if (events.Length > 0)
				{
					ArrayList aefCollectionList = new ArrayList();
					ArrayList alarmCollectionList = new ArrayList();
					ArrayList eventCollectionList = new ArrayList();

					// A new manager on every batch, used for the localized state texts.
					ComponentResourceManager rm = new ComponentResourceManager(typeof(VALVINOR.OPC.MonitorData.Properties.Resources));

					foreach (TsCAeEventNotification item in events)
					{
						ViewPropertyCollection propCollection = new ViewPropertyCollection();

						int bitmapIndex = -1;
						string itemState = "";
						AlarmState itemStateValue = AlarmState.Event;

						// Only the exact values 1, 3, 5 and 7 have their own state; any other
						// value, such as 0 or 2, is shown as a plain event.
						switch (item.NewState)
						{
							case 1:
								bitmapIndex = (int)BitmapImageIndices.Condition;
								itemState = rm.GetString("EventState_Inactive");
								itemStateValue = AlarmState.Inactive;
								break;

							case 3:
								bitmapIndex = (int)BitmapImageIndices.AlarmActive;
								itemState = rm.GetString("EventState_Active");
								itemStateValue = AlarmState.Active;
								break;

							case 5:
								bitmapIndex = (int)BitmapImageIndices.AlarmReset;
								itemState = rm.GetString("EventState_Reset");
								itemStateValue = AlarmState.Reset;
								break;

							case 7:
								bitmapIndex = (int)BitmapImageIndices.AlarmAcked;
								itemState = rm.GetString("EventState_Acked");
								itemStateValue = AlarmState.Acked;
								break;

							default:
								bitmapIndex = (int)BitmapImageIndices.EventSource;
								itemState = rm.GetString("EventState_Event");
								itemStateValue = AlarmState.Event;
								break;
						}

						// Maps the OPC event type onto the application's EventType names: simple
						// to Event, tracking to Track, condition to Error.
						string eventType = "";
						switch (item.EventType)
						{
							case TsCAeEventType.Simple: eventType = EventType.Event.ToString(); break;
							case TsCAeEventType.Tracking: eventType = EventType.Track.ToString(); break;
							case TsCAeEventType.Condition: eventType = EventType.Error.ToString(); break;
							default: eventType = EventType.Unknown.ToString(); break;
						}

						// Bitmap index, active time, state and cookie also carry a typed value in
						// the last argument next to their text.
						propCollection.Add(new ViewProperty(true, "AlarmPropertyBitmapIndex", "", bitmapIndex.ToString(), bitmapIndex));
						propCollection.Add(new ViewProperty(true, "AlarmPropertyActiveTime", "", "", item.ActiveTime));
						propCollection.Add(new ViewProperty(false, "AlarmColumnSource", eventProperties["AlarmColumnSource"], item.SourceID, null));

						propCollection.Add(new ViewProperty(false, "AlarmColumnServer", eventProperties["AlarmColumnServer"], this.Name, null));
						propCollection.Add(new ViewProperty(false, "AlarmColumnState", eventProperties["AlarmColumnState"], itemState, itemStateValue));
						propCollection.Add(new ViewProperty(false, "AlarmColumnCondition", eventProperties["AlarmColumnCondition"], item.ConditionName, null));
						propCollection.Add(new ViewProperty(false, "AlarmColumnSubcondition", eventProperties["AlarmColumnSubcondition"], item.SubConditionName, null));
						propCollection.Add(new ViewProperty(false, "AlarmColumnSeverity", eventProperties["AlarmColumnSeverity"], item.Severity.ToString(), null));
						propCollection.Add(new ViewProperty(false, "AlarmColumnMessage", eventProperties["AlarmColumnMessage"], item.Message, null));
						// Formatted as long time followed by short date using the current culture.
						propCollection.Add(new ViewProperty(false, "AlarmColumnTimestamp", eventProperties["AlarmColumnTimestamp"], item.Time.ToLongTimeString() + " " + item.Time.ToShortDateString(), null));
						propCollection.Add(new ViewProperty(false, "AlarmColumnActorId", eventProperties["AlarmColumnActorId"], item.ActorID, null));
						propCollection.Add(new ViewProperty(false, "AlarmPropertyAckRequired", eventProperties["AlarmPropertyAckRequired"], item.AckRequired.ToString(), null));
						propCollection.Add(new ViewProperty(false, "AlarmPropertyChangeMask", eventProperties["AlarmPropertyChangeMask"], item.ChangeMaskAsText, null));
						propCollection.Add(new ViewProperty(false, "AlarmPropertyClientHandle", eventProperties["AlarmPropertyClientHandle"], item.ClientHandle.ToString(), null));
						propCollection.Add(new ViewProperty(false, "AlarmPropertyCookie", eventProperties["AlarmPropertyCookie"], item.Cookie.ToString(), item.Cookie));
						propCollection.Add(new ViewProperty(false, "AlarmPropertyEventCategory", eventProperties["AlarmPropertyEventCategory"], item.EventCategory.ToString(), null));
						propCollection.Add(new ViewProperty(false, "AlarmPropertyEventType", eventProperties["AlarmPropertyEventType"], eventType, null));
						propCollection.Add(new ViewProperty(false, "AlarmPropertyQuality", eventProperties["AlarmPropertyQuality"], item.Quality.ToString(), null));

						aefCollectionList.Add(propCollection);

						// A notification of any other event type appears only in the history
						// batch.
						if ((item.EventType == TsCAeEventType.Tracking) || (item.EventType == TsCAeEventType.Simple))
						{
							eventCollectionList.Add(propCollection);
						}
						if (item.EventType == TsCAeEventType.Condition)
						{
							alarmCollectionList.Add(propCollection);
						}
					}

					// Each notification is raised only when it has subscribers and its list is not
					// empty, so one batch can fire up to three events, history first.
					if ((this.HistoryNotificationEvent != null) && (aefCollectionList.Count > 0))
					{
						ViewPropertyCollection[] collections = (ViewPropertyCollection[])aefCollectionList.ToArray(typeof(ViewPropertyCollection));
						EventNotificationEventArgs args = new EventNotificationEventArgs(collections);
						HistoryNotificationEvent(this, args);
					}

					if ((this.EventNotificationEvent != null) && (eventCollectionList.Count > 0))
					{
						ViewPropertyCollection[] collections = (ViewPropertyCollection[])eventCollectionList.ToArray(typeof(ViewPropertyCollection));
						EventNotificationEventArgs args = new EventNotificationEventArgs(collections);
						EventNotificationEvent(this, args);
					}

					if ((this.AlarmNotificationEvent != null) && (alarmCollectionList.Count > 0))
					{
						ViewPropertyCollection[] collections = (ViewPropertyCollection[])alarmCollectionList.ToArray(typeof(ViewPropertyCollection));
						EventNotificationEventArgs args = new EventNotificationEventArgs(collections);
						AlarmNotificationEvent(this, args);
					}
				}
			}
		}


		// acknowledge alarm
		public void AcknowledgeCondition(string SourceName, string ConditionName, DateTime ActiveTime, int Cookie)
		{
			if ((this.isAlarmServer) && (this.opcAeServer != null))
			{
				TsCAeEventAcknowledgement[] ackData = new TsCAeEventAcknowledgement[1];
				ackData[0] = new TsCAeEventAcknowledgement();
				ackData[0].SourceName = SourceName;
				ackData[0].ConditionName = ConditionName;
				ackData[0].ActiveTime = ActiveTime;
				ackData[0].Cookie = Cookie;

				this.opcAeServer.AcknowledgeCondition(Application.ProductName, "", ackData);
			}
		}


		// create item
		public VALVINOR.OPC.Monitor.Auxiliaries.IItem CreateItem(bool IsItem, bool IsProperty, string Name, string AdditionalConnectInfo, string DisplayName)
		{
			return new Item(IsItem, IsProperty, Name, AdditionalConnectInfo, DisplayName, this);
		}


		// check, if any tags are in server
		public bool ContainsItems()
		{
			if ((this.folderCollection != null) && (this.folderCollection.Count > 0))
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		// remove all tags from server
		public void RemoveAllItems()
		{
			if ((FolderCollection != null) && (FolderCollection.Count > 0))
			{
				ArrayList itemsRemoved = new ArrayList();

				foreach (DictionaryEntry entry in FolderCollection)
				{
					OpcFolder folder = entry.Value as OpcFolder;
					// Inactive items are gathered only inside this test, that is, only for folders
					// that also hold at least one active item.
					if ((folder != null) && (folder.activeItems != null) && (folder.activeItems.Count > 0))
					{
						foreach (DictionaryEntry itemEntry in folder.activeItems)
						{
							Item item = itemEntry.Value as Item;
							// Active items whose node is not attached to a parent are not
							// gathered.
							if ((item != null) && (item.Node != null) && (item.Node.Parent != null))
							{
								itemsRemoved.Add(item);
							}
						}

						foreach (DictionaryEntry itemEntry in folder.inactiveItems)
						{
							Item item = itemEntry.Value as Item;
							if (item != null)
							{
								itemsRemoved.Add(item);
							}
						}
					}
				}

				foreach (DictionaryEntry entry in FolderCollection)
				{
					OpcFolder folder = entry.Value as OpcFolder;
					if (folder != null)
					{
						folder.Dispose();
					}
				}

				if (itemsRemoved.Count > 0)
				{
					// The control is taken from the first gathered item, and that one update
					// bracket covers the removal of every item.
					TreeView.Control control = null;
					Item i1 = itemsRemoved[0] as Item;
					control = ((i1 != null) && (i1.Node != null) && (i1.Node.Control != null)) ? i1.Node.Control : null;

					try
					{
						if (control != null)
						{
							control.BeginUpdate();
						}

						foreach (object objectEntry in itemsRemoved)
						{
							Item item = objectEntry as Item;
							if (item != null)
							{
								// The node is captured before item.Dispose so it can still be
								// detached and its UserData cleared afterwards.
								TreeView.Node node = item.Node;

								item.Dispose();
								node.Parent.Nodes.Remove(node);
								node.UserData = null;
							}
						}
					}
					catch
					{ }
					finally
					{
						if (control != null)
						{
							control.EndUpdate();
						}
					}
				}
			}
		}


		// DA server event - update the server error state
		private void opcDaServer_ServerStatusChanged(TsCDaServerStatus Status, TsOpcResult result)
		{
			if (this.serverNode != null)
			{
				if (result.IsError())
				{
					if (this.serverNode.BitmapIndex != (int)BitmapImageIndices.ServerError)
					{
						this.serverNode.BitmapIndex = (int)BitmapImageIndices.ServerError;
						this.serverNode.CollapseAll();
						this.SetServerError(true);
					}
				}
				else if (result.IsSuccess())
				{
					if (this.serverError)
					{
						if (this.serverNode.BitmapIndex != (int)BitmapImageIndices.Server)
						{
							this.serverNode.BitmapIndex = (int)BitmapImageIndices.Server;
							this.SetServerError(false);
						}
					}
					else if (this.serverNode.BitmapIndex != (int)BitmapImageIndices.ServerOk)
					{
						this.serverNode.BitmapIndex = (int)BitmapImageIndices.ServerOk;
						this.SetServerError(false);
					}
				}
			}
		}


		// AE server event - update the server error state
		private void opcAeServer_ServerStatusChanged(TsCAeServerStatus Status, TsOpcResult result)
		{
			if (this.serverNode != null)
			{
				if (result.IsError())
				{
					if (this.serverNode.BitmapIndex != (int)BitmapImageIndices.ServerError)
					{
						this.serverNode.BitmapIndex = (int)BitmapImageIndices.ServerError;
						this.serverNode.CollapseAll();
					}
				}
				else if (result.IsSuccess())
				{
					if (this.serverError)
					{
						if (this.serverNode.BitmapIndex != (int)BitmapImageIndices.Server)
						{
							this.serverNode.BitmapIndex = (int)BitmapImageIndices.Server;
						}
					}
					else if (this.serverNode.BitmapIndex != (int)BitmapImageIndices.ServerOk)
					{
						this.serverNode.BitmapIndex = (int)BitmapImageIndices.ServerOk;
					}
				}
			}
		}

		/// <summary>
		/// Only items whose ErrorServer differs from the requested state are changed, and all of
		/// them are reported in one ErrorChanged call. Example: of three items with one already in
		/// error, a call with true changes and reports two.
		/// </summary>
		private void SetServerError(bool ErrorIsActive)
		{
			ArrayList itemsError = new ArrayList();

			foreach (DictionaryEntry entry in FolderCollection)
			{
				OpcFolder folder = entry.Value as OpcFolder;
				if (folder != null)
				{
					if ((folder.activeItems != null) && (folder.activeItems.Count > 0))
					{
						foreach (DictionaryEntry itemEntry in folder.activeItems)
						{
							Item item = itemEntry.Value as Item;
							if ((item != null) && (item.ErrorServer != ErrorIsActive))
							{
								item.ErrorServer = ErrorIsActive;
								itemsError.Add(item);
							}
						}
					}

					if ((folder.inactiveItems != null) && (folder.inactiveItems.Count > 0))
					{
						foreach (DictionaryEntry itemEntry in folder.inactiveItems)
						{
							Item item = itemEntry.Value as Item;
							if ((item != null) && (item.ErrorServer != ErrorIsActive))
							{
								item.ErrorServer = ErrorIsActive;
								itemsError.Add(item);
							}
						}
					}
				}
			}

			if (itemsError.Count > 0)
			{
				Item[] items = (Item[])itemsError.ToArray(typeof(Item));
				if (items != null)
				{
					RaiseErrorChanged(items);
				}
			}
		}


		// Connect server
		public void Connect()
		{
			try
			{
				if ((this.isDataServer) && (this.opcDaServer != null) && (this.opcDaServer.IsConnected))
				{
					this.opcDaServer.StatusRefreshRate = 0;
					// Removing with a new delegate of the same method detaches the earlier one,
					// since delegates compare by target and method; this keeps the reconnect below
					// from attaching the handler twice.
					this.opcDaServer.ServerStatusChanged -= new TsCDaGetStatusHandler(opcDaServer_ServerStatusChanged);
					this.opcDaServer.Disconnect();
				}
			}
			catch (Exception exception)
			{
				Debug.Print("Server/Connect exception: " + exception.Message);
			}

			try
			{
				if ((this.isAlarmServer) && (this.opcAeServer != null) && (this.opcAeServer.IsConnected))
				{
					this.opcAeServer.StatusRefreshRate = 0;
					this.opcAeServer.ServerStatusChanged -= new TsCAeGetStatusHandler(opcAeServer_ServerStatusChanged);
					this.opcAeServer.Disconnect();
				}
			}
			catch (Exception exception)
			{
				Debug.Print("Server/Connect exception: " + exception.Message);
			}

			try
			{
				if (this.isDataServer)
				{
					this.opcDaServer.Connect();
					// enable server status monitoring
					this.opcDaServer.StatusRefreshRate = 1000;
					this.opcDaServer.ServerStatusChanged += new TsCDaGetStatusHandler(opcDaServer_ServerStatusChanged);
				}
			}
			catch (Exception exception)
			{
				Debug.Print("Server/Connect exception: " + exception.Message);
			}

			try
			{
				if (this.isAlarmServer)
				{
					opcAeServer.Connect();
					// Clearing the flag makes the next GetStatus create a new AE subscription.
					this.aeSubscriptionConnected = false;
					// enable server status monitoring
					opcAeServer.StatusRefreshRate = 1000;
					opcAeServer.ServerStatusChanged += new TsCAeGetStatusHandler(opcAeServer_ServerStatusChanged);
				}
			}
			catch (Exception exception)
			{
				Debug.Print("Server/Connect exception: " + exception.Message);
			}
		}

		// Get server status to get dynamic server parameters
		public void GetStatus()
		{
			bool serverHasError = false;
			int count = 0;
			int errorCount = 0;
			try
			{
				if (this.isDataServer)
				{
					count++;
					TsCDaServerStatus Status = this.opcDaServer.GetStatus();
					if (Status.ServerState != TsCDaServerState.Running)
					{
						serverHasError = true;
						errorCount++;
					}
				}
				if (this.isAlarmServer)
				{
					count++;
					TsCAeServerStatus Status = this.opcAeServer.GetStatus();
					if (Status.ServerState != TsCAeServerState.Running)
					{
						// Marking the subscription as lost makes the next call with a running AE
						// server recreate it.
						this.aeSubscriptionConnected = false;
						errorCount++;
					}
					else
					{
						if (!this.aeSubscriptionConnected)	//retry to establish connection, after AE server has be changed from running to non-running state
						{
							bool subStatus = this.CreateAeSubscription();
							if (!subStatus)
							{
								BrowseItem item = serverNode.UserData as BrowseItem;
								if (item.Properties == null)
								{
									item.Properties = new ViewPropertyCollection();
								}
								if (item.Properties.Contains("errorOpcAeSubscription") == false)
								{
									item.Properties.Add(new ViewProperty(false, "errorOpcAeSubscription", Properties.Resources.ServerError, Properties.Resources.ServerErrorAeSubscription, null));
								}
								errorCount++;
							}
						}
					}
				}
			}
			catch (TsOpcResultException e)
			{
				// Any failure is rethrown as a plain Exception whose message starts with
				// "OPC/GetStatus - "; the icon and items are not updated in that case.
				throw new Exception("OPC/GetStatus - " + Properties.Resources.ServerErrorGetStatus + "\n" + e.Message);
			}
			catch (Exception e)
			{
				// A message that already carries the prefix is rethrown unchanged, so it is not
				// prefixed twice.
				if (e.Message.StartsWith("OPC/GetStatus"))
				{
					throw new Exception(e.Message);
				}
                throw new Exception("OPC/GetStatus - " + Properties.Resources.ServerErrorGetStatus + "\n" + e.Message);
			}

			// On the ok and error paths items change only together with the icon; the partial path
			// calls SetServerError every time, which reports only the items that change.
			if (errorCount == 0)
			{
				if (serverNode.BitmapIndex != (int)BitmapImageIndices.ServerOk)
				{
					serverNode.BitmapIndex = (int)BitmapImageIndices.ServerOk;
					SetServerError(false);
				}
			}
			else if (errorCount == count)
			{
				if (serverNode.BitmapIndex != (int)BitmapImageIndices.ServerError)
				{
					serverNode.BitmapIndex = (int)BitmapImageIndices.ServerError;
					SetServerError(true);
				}
			}
			else
			{
				// not all servers in error status
				if (serverNode.BitmapIndex != (int)BitmapImageIndices.Server)
				{
					serverNode.BitmapIndex = (int)BitmapImageIndices.Server;
				}
				if (serverHasError)
				{
					SetServerError(true);
				}
				else
				{
					SetServerError(false);
				}
			}
		}

		// refresh the tag browse tree
		public void RefreshTree()
		{
			if (opcAeServer != null)
			{
				try
				{
					opcAeServer.Subscriptions[0].Refresh();
				}
				catch { }
			}

			if ((serverNode == null) || (serverNode.Control == null))
			{
				return;
			}
			// RunWorkerAsync throws while the worker is busy, so a refresh during a browse is
			// skipped.
			if (backgroundWorker.IsBusy)
			{
				return;
			}
			if ((serverNode.BitmapIndex != (int)BitmapImageIndices.ServerOk) && (serverNode.BitmapIndex != (int)BitmapImageIndices.Server))
			{
				return;
			}

			this.serverNode.Control.BeginUpdate();

			this.serverNode.Nodes.Clear();
			this.serverNode.Nodes.Add(new TreeView.Node(true, (int)BitmapImageIndices.Wait, Properties.Resources.ServerWaitMessage));

			this.serverNode.Control.EndUpdate();

			// browse data access items
			this.filters.BrowseFilter = TsCDaBrowseFilter.All;
			// Reapplied here so a change of Settings.ShowOpcProperties takes effect on the next
			// browse.
			if (!Settings.ShowOpcProperties)
			{
				this.filters.ReturnAllProperties = false;
				this.filters.ReturnPropertyValues = false;
			}
			else
			{
				this.filters.ReturnAllProperties = true;
				this.filters.ReturnPropertyValues = true;
			}

			backgroundWorker.RunWorkerAsync();
		}

		// activate new tags in server
		public void ConnectNewItems()
		{
			foreach (DictionaryEntry collectionEntry in FolderCollection)
			{
				OpcFolder folder = collectionEntry.Value as OpcFolder;

                ArrayList errorItems;
                folder.ConnectNewItems(out errorItems);
                if ((errorItems != null) && (errorItems.Count > 0))
                {
                    Item[] items = (Item[])errorItems.ToArray(typeof(Item));
                    this.RaiseErrorChanged(items);
                }
			}
		}

		// remove tags from server, which are not in use by application
		public void RemoveItems()
		{
			Hashtable itemsRemoved = new Hashtable();

			foreach (DictionaryEntry entry in FolderCollection)
			{
				OpcFolder folder = entry.Value as OpcFolder;
				if (folder != null)
				{
					if ((!folder.IsDisposed) && (folder.RemoveItems()))
					{
						if (FolderCollection.Contains(folder.name))
						{
							itemsRemoved.Add(folder.name, folder);
						}
					}
				}
			}

			foreach (DictionaryEntry entry in itemsRemoved)
			{
				OpcFolder folder = entry.Value as OpcFolder;

				FolderCollection.Remove(folder.name);
				folder.Dispose();
			}
		}


		// browse alarm & event server
		private void BrowseAlarmServer(TreeView.Node node, string area)
		{
			// abort browse process, if background thread cancellation is pending
			if (backgroundWorker.CancellationPending)
			{
				throw new Exception("OPC server browse - background thread cancelled");
			}

			if (node.Nodes != null)
			{
				node.Nodes.Clear();
			}

			bool branchesFound = true;

			// browse branches
			try
			{
				// A cancellation thrown by a nested call is caught by this level's catch, so
				// unwinding happens level by level and DoWork's finally discards the partial tree.
				TsCAeBrowseElement[] branches = this.opcAeServer.Browse(area, TsCAeBrowseType.Area, null);

				if (branches.Length > 0)
				{
					for (int i = 0; i < branches.Length; i++)
					{
						TreeView.Node child = new TreeView.Node(false, (int)BitmapImageIndices.Folder, branches[i].Name);
						child.ExpandedBitmapIndex = (int)BitmapImageIndices.Folder;
						child.CollapsedBitmapIndex = (int)BitmapImageIndices.Folder;
						node.Nodes.Add(child);

						// Area paths are joined with dots: for area "A" and child "B" the sub-area
						// is "A.B"; at the root the child name alone is used.
						string subArea = area != "" ? area + "." + branches[i].Name : branches[i].Name;
						BrowseAlarmServer(child, subArea);
					}
				}
				else
				{
					branchesFound = false;
				}
			}
			catch
			{
				branchesFound = false;
			}

			// browse event sources
			try
			{
				TsCAeBrowseElement[] events = this.opcAeServer.Browse(area, TsCAeBrowseType.Source, null);

				if (events.Length > 0)
				{
					for (int i = 0; i < events.Length; i++)
					{
						TreeView.Node child = new TreeView.Node(false, (int)BitmapImageIndices.EventSource, events[i].Name);
						child.ExpandedBitmapIndex = (int)BitmapImageIndices.EventSource;
						child.CollapsedBitmapIndex = (int)BitmapImageIndices.EventSource;
						node.Nodes.Add(child);

						try
						{
							// Conditions are queried by the source's qualified name; a source with
							// none, or whose query fails, is not expandable.
							string[] conditions = this.opcAeServer.QueryConditionNames(events[i].QualifiedName);
							if (conditions.Length > 0)
							{
								for (int j = 0; j < conditions.Length; j++)
								{
									TreeView.Node condition = new TreeView.Node(true, (int)BitmapImageIndices.Condition, conditions[j]);
									condition.ExpandedBitmapIndex = (int)BitmapImageIndices.Condition;
									condition.CollapsedBitmapIndex = (int)BitmapImageIndices.Condition;
									child.Nodes.Add(condition);
								}
							}
							else
							{
								child.IsExpandable = false;
							}
						}
						catch
						{
							child.IsExpandable = false;
						}
					}
				}
				else if (!branchesFound)
				{
					if (node.Nodes != null)
					{
						node.Nodes.Clear();
					}

					node.IsExpandable = false;
				}
			}
			catch
			{
				if (!branchesFound)
				{
					if (node.Nodes != null)
					{
						node.Nodes.Clear();
					}

					node.IsExpandable = false;
				}
			}
		}


		// browse event server
		private void BrowseEventServer(TreeView.Node node)
		{
			// abort browse process, if background thread cancellation is pending
			if (backgroundWorker.CancellationPending)
			{
				throw new Exception("OPC server browse - background thread cancelled");
			}

			// browse simple, tracking and condition event categories
			TsCAeCategory[] categories = this.opcAeServer.QueryEventCategories((int)(TsCAeEventType.Simple | TsCAeEventType.Tracking | TsCAeEventType.Condition));

			for (int i = 0; i <= categories.GetUpperBound(0); i++)
			{
				TreeView.Node child = new TreeView.Node(false, (int)BitmapImageIndices.Folder, categories[i].Name);
				child.ExpandedBitmapIndex = (int)BitmapImageIndices.Folder;
				child.CollapsedBitmapIndex = (int)BitmapImageIndices.Folder;
				node.Nodes.Add(child);

				// event attributes
				try
				{
					TsCAeAttribute[] attributes = this.opcAeServer.QueryEventAttributes(categories[i].ID);

					for (int j = 0; j < attributes.Length; j++)
					{
						TreeView.Node attribute = new TreeView.Node(true, (int)BitmapImageIndices.EventSource, attributes[j].Name);
						attribute.ExpandedBitmapIndex = (int)BitmapImageIndices.EventSource;
						attribute.CollapsedBitmapIndex = (int)BitmapImageIndices.EventSource;
						child.Nodes.Add(attribute);
					}
				}
				catch
				{ }

				// event conditions
				try
				{
					string[] conditions = this.opcAeServer.QueryConditionNames(categories[i].ID);

					for (int j = 0; j < conditions.Length; j++)
					{
						TreeView.Node condition = new TreeView.Node(true, (int)BitmapImageIndices.Condition, conditions[j]);
						condition.ExpandedBitmapIndex = (int)BitmapImageIndices.Condition;
						condition.CollapsedBitmapIndex = (int)BitmapImageIndices.Condition;
						child.Nodes.Add(condition);
					}
				}
				catch
				{ }

				// A category without attributes or conditions is shown as not expandable.
				if ((child.Nodes == null) || (child.Nodes.Count == 0))
				{
					child.IsExpandable = false;
				}
			}
		}


		// browse data access server
		private void BrowseDataServer(TreeView.Node node, TsCDaBrowseFilters filters)
		{
			TsCDaBrowseElement tagParent = null;
			TsOpcItem parentItem = null;

			// abort browse process, if background thread cancellation is pending
			if (backgroundWorker.CancellationPending)
			{
				throw new Exception("OPC server browse - background thread cancelled");
			}

			// get parent branch and build parent item
			if ((node.UserData != null) && (node.UserData.GetType() == typeof(VALVINOR.OPC.Monitor.Auxiliaries.BrowseItem)))
			{
				if (((VALVINOR.OPC.Monitor.Auxiliaries.BrowseItem)node.UserData).UserData.GetType() == typeof(TsCDaBrowseElement))
				{
					tagParent = (TsCDaBrowseElement)(((VALVINOR.OPC.Monitor.Auxiliaries.BrowseItem)node.UserData).UserData);
					parentItem = new TsOpcItem(tagParent.ItemPath, tagParent.ItemName);
				}
			}

			// first call of Browse with filter=All to get all items and child items from it
			TsCDaBrowsePosition pos = null;
			TsCDaBrowseElement[] items = this.opcDaServer.Browse(parentItem, filters, ref pos);

			// add tag information to tag browse tree
			if (items != null)
			{
				foreach (TsCDaBrowseElement tag in items)
				{
					AddDataBrowseElement(node, tag);
				}
			}
		}


		// add data element to browse tree
		private void AddDataBrowseElement(TreeView.Node parent, TsCDaBrowseElement element)
		{
			// abort browse process, if background thread cancellation is pending
			if (backgroundWorker.CancellationPending)
			{
				throw new Exception("OPC server browse - background thread cancelled");
			}

			// The checkbox is enabled only for elements without children while properties are
			// hidden, e.g. a leaf with ShowOpcProperties false gets a checkbox.
			bool enableCheckbox = !(element.HasChildren | Settings.ShowOpcProperties);

			// Only an item without children gets the item icon; every branch, even one that is
			// also an item, is shown as a folder.
			int bitmapIndex = ((element.IsItem) && (!element.HasChildren)) ? (int)BitmapImageIndices.Item : (int)BitmapImageIndices.Folder;
			TreeView.Node child = new TreeView.Node(enableCheckbox, bitmapIndex, element.Name);

			// prepare user data object
			BrowseItem dataItem;
			string dataItemDisplayName = "";
			// When ItemName has a dot and differs from Name, everything before its last dot
			// becomes the display name: ItemName "Plc.Motor.Speed" with Name "Speed" gives
			// "Plc.Motor".
			if (element.ItemName.Contains(".") && (element.ItemName != element.Name)) dataItemDisplayName = element.ItemName.Remove(element.ItemName.LastIndexOf('.'));

			if (bitmapIndex == (int)BitmapImageIndices.Folder)
			{
				dataItem = new BrowseItem(false, true, false, false, false, false, this.name, element.Name, element.Name, dataItemDisplayName, this.name + "/" + element.ItemName, this, element);
			}
			else
			{
				dataItem = new BrowseItem(false, false, true, false, false, false, this.name, element.Name, element.ItemName, dataItemDisplayName, this.name + "/" + element.ItemName, this, element);
			}

			parent.Nodes.Add(child);
			// UserData must be set before properties and children are added: AddDataItemProperty
			// reads it from this node, and BrowseDataServer takes the browse position from it.
			child.UserData = dataItem;

			// add item properties
			if ((element.Properties != null) && (element.Properties.GetLength(0) > 0))
			{
				foreach (TsCDaItemProperty property in (TsCDaItemProperty[])element.Properties)
				{
					if (property != null)
					{
						AddDataItemProperty(child, property);
					}
				}
			}

			// tag has sublevel => recursively browse subelements
			if (element.HasChildren)
			{
				// Recursion goes depth-first with no depth limit; cancellation is checked on entry
				// to each helper.
				BrowseDataServer(child, this.filters);
			}

			// set branch properties
			if ((child.Nodes == null) || (child.Nodes.Count == 0))
			{
				child.IsExpandable = false;
			}
		}


		// add item property to browse tree
		private void AddDataItemProperty(TreeView.Node parent, TsCDaItemProperty property)
		{
			// abort browse process, if background thread cancellation is pending
			if (backgroundWorker.CancellationPending)
			{
				throw new Exception("OPC server browse - background thread cancelled");
			}

			if (property.Result.Succeeded())
			{
				BrowseItem dataItem = parent.UserData as BrowseItem;

				if (property.ID == TsDaProperty.ACCESSRIGHTS)
				{
					try
					{
						TsDaAccessRights accessRights = (TsDaAccessRights)property.Value;
						switch (accessRights)
						{
							case TsDaAccessRights.Readable:
								dataItem.IsReadable = true;
								dataItem.IsWriteable = false;
								break;
							case TsDaAccessRights.Writable:
								dataItem.IsReadable = false;
								dataItem.IsWriteable = true;
								break;
							case TsDaAccessRights.ReadWritable:
								dataItem.IsReadable = true;
								dataItem.IsWriteable = true;
								break;
							default:
								dataItem.IsReadable = false;
								dataItem.IsWriteable = false;
								break;
						}
					}
					catch
					{
						dataItem.IsReadable = false;
						dataItem.IsWriteable = false;
					}
				}

				if (Settings.ShowOpcProperties)
				{
					if ((property.ItemName != null) && (property.ItemName != String.Empty))
					{
						string dataItemName = "";
						string dataItemDisplayName = "";
						string dataItemAdditionalConnInfo = "";
						string dataItemServerPath = "";

						if (dataItem != null)
						{
							dataItemName = property.ItemName;
							// Property display names build on the parent's display name with "//",
							// and their server path extends the parent's path with the property's
							// item name.
							dataItemDisplayName = dataItem.DisplayName + "//" + property.Description;
							dataItemServerPath = dataItem.ServerPath + "/" + property.ItemName;
						}

						BrowseItem newItem = new BrowseItem(false, false, false, true, false, false, this.name, dataItemName, dataItemDisplayName, dataItemAdditionalConnInfo, dataItemServerPath, this, property);

						TreeView.Node childProperty = new TreeView.Node(true, (int)BitmapImageIndices.Property, property.Description);
						childProperty.UserData = newItem;
						parent.Nodes.Add(childProperty);
					}
				}

				if ((dataItem != null) && (property.Value != null))
				{
					if (dataItem.Properties == null)
					{
						dataItem.Properties = new ViewPropertyCollection();
					}
					dataItem.Properties.Add(new ViewProperty(false, "", property.Description, TsOpcNet.Convert.ToString(property.Value), null));
				}
			}
		}

		#region IDisposable Members
		private bool isDisposed = false;
		public bool IsDisposed
		{
			get { return this.isDisposed; }
		}


		/// <summary>
		/// Runs on its own thread from Dispose and closes AE before DA. Each instance stops
		/// polling, loses its handler, disconnects if connected and is disposed; an exception
		/// leaves that field non-null and is swallowed.
		/// </summary>
		private void DisposeServerInstances()
		{
			try
			{
				// close AE instance
				if (this.opcAeServer != null)
				{
					lock (this.opcAeServer)
					{
						try
						{
							this.opcAeServer.StatusRefreshRate = 0;
							this.opcAeServer.ServerStatusChanged -= new TsCAeGetStatusHandler(opcAeServer_ServerStatusChanged);
							if (this.opcAeServer.IsConnected)
							{
								this.opcAeServer.Disconnect();
							}
							this.opcAeServer.Dispose();
							this.opcAeServer = null;
						}
						catch
						{ }
					}
				}

				// close DA instance
				if (this.opcDaServer != null)
				{
					lock (this.opcDaServer)
					{
						try
						{
							this.opcDaServer.StatusRefreshRate = 0;
							this.opcDaServer.ServerStatusChanged -= new TsCDaGetStatusHandler(opcDaServer_ServerStatusChanged);
							if (this.opcDaServer.IsConnected)
							{
								this.opcDaServer.Disconnect();
							}
							this.opcDaServer.Dispose();
							this.opcDaServer = null;
						}
						catch
						{ }
					}
				}
			}
			catch
			{ }
		}


		/// <summary>
		/// Runs once. It requests browse cancellation, raises ServerRemoved before the connections
		/// are closed, waits at most three seconds for the closing thread and then removes the node
		/// from its tree, clearing the node and the folder collection.
		/// </summary>
		public void Dispose()
		{
			if (!this.isDisposed)
			{
				this.isDisposed = true;

				Logger.AddMessage(this, "OPC Server Dispose: " + this.Name, LogLevel.Debug);

				if (this.backgroundWorker != null)
				{
					this.backgroundWorker.CancelAsync();
				}

				GlobalEvents.RaiseServerRemoved(this);

				// start separate thread to close OPC connections to prevent long application closing times (kepserver)
				ThreadStart safeAbortThreadStart = new ThreadStart(DisposeServerInstances);
				Thread safeAbortThread = new Thread(safeAbortThreadStart);
				safeAbortThread.Start();

				// Join returns false when the closing thread has not finished within 3000 ms; that
				// thread is then aborted and the failure logged.
				if (!safeAbortThread.Join(3000))
				{
					safeAbortThread.Abort();
					Logger.AddMessage(this, "OPC Server dispose failed/DCOM", LogLevel.Debug);
				}

				if (this.serverNode != null)
				{
					lock (this.serverNode)
					{
						if (this.serverNode.Control != null)
						{
							// Removes the node from the control's top-level collection, which
							// assumes the server node is a root node.
							this.serverNode.Control.Nodes.Remove(this.serverNode);
						}

						this.serverNode.UserData = null;
						this.serverNode = null;
					}
				}

				if (this.folderCollection != null)
				{
					this.folderCollection = null;
				}
			}
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Copying a server is not supported; every call throws.
		/// </summary>
		public object Clone()
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
