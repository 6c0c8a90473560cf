/*
 * Wraps one OPC DA subscription on a data server and keeps its items in two hashtables, one for
 * active items and one for inactive items, keyed by a handle string. Items are first staged with
 * AddItem and then sent to the server in one batch by ConnectNewItems; removal is either staged
 * with PrepareItemToRemove and run by RemoveItems, or done at once by RemoveItem.
 * DataChangeHandler receives server callbacks, finds each item by client handle and then by server
 * handle, updates its value, quality and timestamp, and raises value and error events on the
 * owning server. The subscription's Active flag follows whether any active items remain, and a
 * folder that becomes empty disposes itself. lockObject guards the handle tables between the
 * callback thread and callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;

using TsOpcNet;
using TsOpcNet.Da;

namespace VALVINOR.OPC.MonitorData
{
	/// <summary>
	/// Instances are keyed by folder name; when the given server is not a data server, the
	/// constructor leaves the subscription, the lock and the tables unset, and Count then treats
	/// the null tables as empty.
	/// </summary>
	internal class OpcFolder: IDisposable
	{
		/// <summary>
		/// Local mirror of the subscription state; Active and UpdateRate are compared against it
		/// before any ModifyState call, so an unchanged value skips the server round trip.
		/// </summary>
		private TsCDaSubscriptionState folderState;
		private TsCDaSubscription folder;
		/// <summary>
		/// Result of an 'as' cast from the interface, so it is null when the passed server is of
		/// another type.
		/// </summary>
		private Server server;
		/// <summary>
		/// Guards the handle tables, which are read on the OPC callback thread and changed by the
		/// item methods.
		/// </summary>
		private object lockObject;

		internal string name="";
		/// <summary>
		/// Keyed by the item's client handle string, such as "-1", until ConnectNewItems or
		/// SetItemPath replaces that key with the server handle string.
		/// </summary>
		internal Hashtable activeItems;
		internal Hashtable inactiveItems;
		/// <summary>
		/// Staging table keyed by FullPath; Hashtable.Add throws if the same FullPath is staged
		/// twice before ConnectNewItems clears it.
		/// </summary>
		internal Hashtable newItems;
		/// <summary>
		/// Staging table for removal, keyed by FullPath and emptied by RemoveItems.
		/// </summary>
		internal Hashtable itemsToRemove;
		
		private int actualUpdateRate;
		internal int ActualUpdateRate {get{return actualUpdateRate;}}

		/// <summary>
		/// Decremented before each use, so the client handles are -1, -2, -3 and so on; it is never
		/// reset, so every handle issued by one folder is distinct.
		/// </summary>
		private int item_index;
		
		internal int Count
		{
			get {
				// The staging tables are not counted, so items that are added but not yet
				// connected do not show here.
				int activeItemsCount = activeItems == null ? 0 : activeItems.Count;
				int inactiveItemsCount = inactiveItems == null ? 0 : inactiveItems.Count;
				return activeItemsCount + inactiveItemsCount;
			}
		}

		public OpcFolder(VALVINOR.OPC.Monitor.Auxiliaries.IServer _server, string _name, bool _active)
		{
			this.name = _name;
			this.server = _server as VALVINOR.OPC.MonitorData.Server;

			// Only data servers get a live subscription; in every other case the object stays an
			// empty shell.
			if (server != null && server.IsDataServer)
			{
				VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this, "OPC Subscription created: " + server.Name + "/" + name, LogLevel.Info);
				// item counter
				this.item_index = 0;

				lockObject = new object();
                
				activeItems = new Hashtable();
				inactiveItems = new Hashtable();
				// The update rate starts from the application setting and is later changed only
				// through SetUpdateRate.
				actualUpdateRate = VALVINOR.OPC.Monitor.Auxiliaries.Settings.DefaultFolderUpdateRate;
                
				folderState = new TsCDaSubscriptionState();
				folderState.Name = this.name;
				// The folder name doubles as the subscription's client handle.
				folderState.ClientHandle = this.name;
				folderState.Deadband = Options.DefaultDeadband;
				folderState.UpdateRate = actualUpdateRate;
				folderState.KeepAlive = Options.DefaultKeepAlive;
				// The subscription always starts active; ConnectNewItems and the removal methods
				// switch it off later when no active items remain.
				folderState.Active = true;
                
				this.folder = server.opcDaServer.CreateSubscription(folderState) as TsCDaSubscription;
				// The handler is removed again in DisposeOpcFolder.
				folder.DataChanged += new TsCDaDataChangedHandler(DataChangeHandler);
            }
		}

		/// <summary>
		/// Dispose checks isDisposed, so finalization after an explicit Dispose does nothing.
		/// </summary>
		~OpcFolder()
		{
			Dispose();
		}

		#region DataChange...

		/// <summary>
		/// DataChange event
		/// </summary>
		/// <param name="subscriptionHandle">subscriptionHandle</param>
		/// <param name="requestHandle">requestHandle</param>
		/// <param name="e">new values of changed items</param>
		private void DataChangeHandler(object subscriptionHandle, object requestHandle, TsCDaItemValueResult[] e)
		{
			// Every exception is logged here and none is passed back to the OPC library's callback
			// thread.
			try
			{
                Item item;
                bool sendNotification;
                string itemClientHandle;
                string itemSeverHandle;
                DateTime PLC_time;

                // pre-select items with new data and with a new quality data problem
                var allItems = new ArrayList();
                var qualityItems = new ArrayList(); // marking items that have a new quality error
                for (int i = e.GetLowerBound(0); i <= e.GetUpperBound(0); i++)
				{
                    item = null;
                    sendNotification = false;
                    // Only the table lookup is locked; the item fields are updated after the lock
                    // is released.
                    lock (lockObject)
					{
                        // A null handle becomes "", which matches no key that this class ever
                        // writes.
                        itemClientHandle = (e[i].ClientHandle !=  null) ? e[i].ClientHandle.ToString() : "";
                        itemSeverHandle =  (e[i].ServerHandle !=  null) ? e[i].ServerHandle.ToString() : "";
                        
                        // Client handles are checked first because an item stays keyed by its
                        // client handle until ConnectNewItems rekeys it, and a callback can arrive
                        // during that gap. Example: a new item with client handle -3 is found
                        // under "-3"; once it is rekeyed to server handle 42, it is found under
                        // "42".
                        if (activeItems.Contains(itemClientHandle))
                            item = activeItems[itemClientHandle] as Item;
                        else if (inactiveItems.Contains(itemClientHandle))
                            item = inactiveItems[itemClientHandle] as Item;
                        else if (activeItems.Contains(itemSeverHandle))
                            item = activeItems[itemSeverHandle] as Item;
                        else if (inactiveItems.Contains(itemSeverHandle))
                            item = inactiveItems[itemSeverHandle] as Item;
                        else
                            VALVINOR.OPC.Monitor.Auxiliaries.Debug.Print("OPC DataChangeHandler, invalid item handle: " + e[i].ItemName);
					}

					// Disposed or disconnected items are skipped and produce no event.
					if ((item != null) && (!item.IsDisposed) && (item.IsConnected))
					{
						//value
						if (e[i].Value != null)
                        {
							// The data type is inferred once, from the runtime type of the first
							// non-null value.
							if (item.DataType == null)
								item.DataType = new VALVINOR.OPC.Monitor.Auxiliaries.DataType(e[i].Value.GetType());
							
							item.Value = e[i].Value;							
							// A value arriving for an item that had a server error but no quality
							// error marks recovery, so an error event is queued.
							if (!item.ErrorQuality && item.ErrorServer)
								sendNotification = true;
							item.ErrorServer = false;
						}

                        //quality
                        if (e[i].Quality.QualityBits != (byte)Quality.GOOD && e[i].Quality.QualityBits != (byte)Quality.GOOD_NOVALUE1)
						{
							if ((!item.ErrorQuality) && (!item.ErrorServer))
								sendNotification = true;
							item.ErrorQuality = true;
						}
						else
						{
							// Only the change from quality error back to good queues an event,
							// again only when no server error is flagged.
							if (item.ErrorQuality && !item.ErrorServer)
								sendNotification = true;
							item.ErrorQuality = false;
						}
						item.TextQuality = e[i].Quality.ToString();

						//timestamp
                        PLC_time = e[i].Timestamp;
                        // With FFF the trailing zeros of the fraction are dropped, so 14:05:07.120
                        // is shown as "14:05:07.12".
                        item.TextTimestamp = PLC_time.ToString("HH:mm:ss.FFF");

                        // remember items with new value
                        allItems.Add(item);
						if (sendNotification)
						{	// remember items with new quality/server error
							qualityItems.Add(item);
						}
					}
				}

				// send new values of all subscribed items
				if (allItems.Count > 0)
				{
                    Item[] arData = (Item[])allItems.ToArray(typeof(Item));
					// Value events are raised only while the subscription is active; error events
					// below are raised either way.
					if (arData != null & this.folderState.Active)
						server.RaiseValueChanged(arData);
				}

				// send items with new quality/server errors
				if (qualityItems.Count > 0)
				{
                    Item[] arData = (Item[])qualityItems.ToArray(typeof(Item));
					if (arData != null)
						server.RaiseErrorChanged(arData);
				}
			}
			catch (Exception ex)
			{
				VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this, "OpcFolder/DataChangeHandler, exception: " + ex.Message);
			}
		}

		#endregion

		#region SubscriptionChange...

		/// <summary>
		/// set folder (Subsription) state value
		/// </summary>
		/// <param name="Active">Active</param>
		private void SetFolderActive(bool Active)
		{
			VALVINOR.OPC.Monitor.Auxiliaries.Debug.Print("OPC Subscription, set active: " + Active);

			try
			{
				// Nothing is done for a folder that has no subscription.
				if (folder == null || folderState == null) return;
				// Repeated calls with the same value skip the server call.
				if (folderState.Active == Active) return;
				folderState.Active = Active;
				// The whole local state object is passed; only its Active field was changed just
				// above.
				folder.ModifyState(8, folderState);
            }
			catch (Exception ex)
			{
				VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this, "OpcFolder/SetFolderActive, exception: " + ex.Message);
			}
		}

		#endregion
        
		#region ItemChange...

		/// <summary>
		/// Add item to itemsList, used for Automation Interface
		/// </summary>
		/// <param name="item">item</param>
		/// <param name="Active">Active</param>
		public void AddItem(Item item, bool Active)
		{
            // Items that belong to another server are ignored, and nothing is sent to the OPC
            // server until ConnectNewItems runs.
            if (item == null) return;
            if (item.Server != this.server) return;
            item.IsActive = Active;
            if (newItems == null) newItems = new Hashtable();
			// Duplicate FullPath values throw ArgumentException from Hashtable.Add.
			newItems.Add(item.FullPath, item);
		}

		/// <summary>
		/// Add all new items from list to OPC Subscription
		/// </summary>
		/// <param name="errorList"></param>
		public void ConnectNewItems(out ArrayList errorList)
		{
			// errorList is always assigned, even when there is nothing to connect, so callers can
			// read it without a null check.
			errorList = new ArrayList();
			if (newItems == null || newItems.Count <= 0) return;

			TsCDaItem[] opcItems = new TsCDaItem[newItems.Count];
			// Maps each TsCDaItem Key to its Item so the results from AddItems, which are matched
			// by Key, can be traced back; two new items with the same Key would throw here.
			var itemKeys = new Hashtable();
			int i = 0;

            //  subscription active before adding one or more new items?
            bool needToResumeSubscription = folderState.Active;

			// The subscription is switched off while the tables are filled and switched back on
			// before AddItems when needToResumeSubscription is set.
			SetFolderActive(false);
			lock (lockObject)
			{
				foreach (DictionaryEntry element in newItems)
				{
					Item item = element.Value as Item;
					// Example: on a fresh folder, the first staged item gets client handle -1 and
					// key "-1", and the second gets -2.
					item_index--;
					opcItems[i] = new TsCDaItem();
					opcItems[i].ItemName = item.Name;
					opcItems[i].ClientHandle = item_index;
					opcItems[i].Active = item.IsActive;

                    // ItemPath is sent only for servers flagged IsBurTarget and only when the
                    // item's ItemPath property is not blank.
                    if(item.Server.IsBurTarget && item.Properties!=null && item.Properties.Contains("ItemPath")){
                        string itemPath = item.Properties["ItemPath"].TextValue;
                        if(itemPath!=null && itemPath.Trim()!="")
                            opcItems[i].ItemPath = itemPath;
                    }

					itemKeys.Add(opcItems[i].Key, item);

                    if (item.IsActive)
                    {
                        // The item is keyed by its client handle now, so DataChangeHandler can
                        // find it before the server handle is known.
                        activeItems.Add(item_index.ToString(), item);
                        needToResumeSubscription = true;
                    }
                    else
                        inactiveItems.Add(item_index.ToString(), item);

					// UserData holds the request object until a successful result replaces it.
					item.UserData = opcItems[i];
					i++;
				}
			}

			if (needToResumeSubscription)
				SetFolderActive(true);

			// add items to the subscription
            TsCDaItemResult[] opcItemResults = folder.AddItems(opcItems);

			lock (lockObject)
			{
				if (opcItemResults.Length > 0)
				{
					foreach (TsCDaItemResult element in opcItemResults)
					{
						// Results whose Key is not among the staged keys are ignored.
						if (itemKeys.ContainsKey(element.Key))
						{
							Item item = itemKeys[(object)element.Key] as Item;

							// Rebuilds the client handle key under which the item was stored
							// above.
							string key_before = ((int)((TsCDaItem)item.UserData).ClientHandle).ToString();

							//everything is ok!
							if (element.Result == TsOpcResult.S_OK)
							{
								item.ErrorServer = false;

								// Example: client handle -1 with server handle 42 moves the item
								// from key "-1" to key "42".
								string key_after = ((int)(element).ServerHandle).ToString();

								// The result object, a TsCDaItemResult, replaces the request in
								// UserData; ReadValueSync prefers it and callers of WriteValue
								// need its ServerHandle.
								item.UserData = element;

								if (key_before != key_after)
								{
									if (activeItems.Contains(key_before))
									{
										activeItems.Remove(key_before);
										activeItems.Add(key_after, item);
									}
									else if (inactiveItems.Contains(key_before))
									{
										inactiveItems.Remove(key_before);
										inactiveItems.Add(key_after, item);
									}
								}
								
							}
							else	//an error occured
							{
								// A failed item is flagged, returned in errorList and dropped from
								// both tables, so later callbacks cannot match it.
								item.ErrorServer = true;
								errorList.Add(item);

								//remove this item from Hashtable with active or inactive items !!!
								if (item.IsActive)
								{
									if (activeItems.Contains(key_before))
										activeItems.Remove(key_before);
								}
								else
								{
									if (inactiveItems.Contains(key_before))
										inactiveItems.Remove(key_before);
								}
							}
						}
					}
				}
				// The staging table is cleared whether each item succeeded or failed, so failed
				// items are not retried on the next call.
				newItems.Clear();
			}
		}

		/// <summary>
		/// Add item to itemsToRemove list
		/// </summary>
		/// <param name="item">item</param>
		public bool PrepareItemToRemove(Item item)
		{
            // Only stages the item and always returns true; a duplicate FullPath throws from
            // Hashtable.Add.
            if (itemsToRemove == null) itemsToRemove = new Hashtable();
			itemsToRemove.Add(item.FullPath, item);
			return true; //Remove items later - call RemoveItems()
		}

		/// <summary>
		/// Remove prepared items from folder and from itemsList
		/// </summary>
		public bool RemoveItems()
		{
            if (itemsToRemove != null && itemsToRemove.Count > 0)
            {
                TsCDaItem[] opcItems = new TsCDaItem[itemsToRemove.Count];
                int i = 0;
                lock (lockObject)
                {
                    // Each item is removed from both tables under both handles, because its key
                    // may be either the client handle or the server handle.
                    foreach (DictionaryEntry element in itemsToRemove)
                    {
                        Item item = element.Value as Item;
                        // UserData may hold a TsCDaItem or a TsCDaItemResult; the cast works for
                        // both because TsCDaItemResult derives from TsCDaItem.
                        TsCDaItem opcItem = item.UserData as TsCDaItem;
                        opcItems[i] = opcItem;
                        string itemClientHandle = ((opcItem).ClientHandle != null) ? ((opcItem).ClientHandle).ToString() : "";
                        string itemSeverHandle = ((opcItem).ServerHandle != null) ? ((opcItem).ServerHandle).ToString() : "";
                        if (activeItems.Contains(itemClientHandle)) activeItems.Remove(itemClientHandle);
                        if (inactiveItems.Contains(itemClientHandle)) inactiveItems.Remove(itemClientHandle);
                        if (activeItems.Contains(itemSeverHandle)) activeItems.Remove(itemSeverHandle);
                        if (inactiveItems.Contains(itemSeverHandle)) inactiveItems.Remove(itemSeverHandle);
                        
                        // Items are disposed while the lock is held and before the server removal
                        // call below.
                        item.Dispose();
                        i++;
                    }
                }

                try
				{
                    // A failure on the server side is only logged, and the local tables stay
                    // cleared.
                    folder.RemoveItems(opcItems);
				}
				catch (Exception ex)
				{
					VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this, "OpcFolder/RemoveItems, exception: " + ex.Message);
				}
				itemsToRemove.Clear();
			}

            // A true result tells the caller the folder is empty and has already disposed itself.
            if (activeItems.Count <= 0 && inactiveItems.Count <= 0)
			{
				//this folder is now empty -> remove it
				VALVINOR.OPC.Monitor.Auxiliaries.Debug.Print("OpcFolder remove, no items left, path: " + name);
				this.Dispose();
				return true;
			}
			else if (activeItems.Count <= 0 && folderState.Active)
			{
				SetFolderActive(false);
				return false;
			}
			return false;
		}

		/// <summary>
		/// Remove item
		/// </summary>
		/// <param name="item"></param>
		/// <returns>Removed item in an empty folder -> folder must be disposed </returns>
		public bool RemoveItem(Item item)
		{
			if (item == null) return false;
			if (folder == null) return true;

			// An item that was never connected has no TsCDaItem in UserData, so only the empty
			// check below runs for it.
			TsCDaItem opcItem = item.UserData as TsCDaItem;

			if (opcItem != null)
			{
                string itemClientHandle = ((opcItem).ClientHandle != null) ? ((opcItem).ClientHandle).ToString() : "";
				string itemSeverHandle = ((opcItem).ServerHandle != null) ? ((opcItem).ServerHandle).ToString() : "";
                lock (lockObject)
				{
					if (activeItems.Contains(itemClientHandle)) activeItems.Remove(itemClientHandle);
					if (inactiveItems.Contains(itemClientHandle)) inactiveItems.Remove(itemClientHandle);
					if (activeItems.Contains(itemSeverHandle)) activeItems.Remove(itemSeverHandle);
					if (inactiveItems.Contains(itemSeverHandle)) inactiveItems.Remove(itemSeverHandle);
				}
				TsCDaItem[] items = new TsCDaItem[1];
				items[0] = opcItem;

                folder.RemoveItems(items);
			}
			
			// Same rule as RemoveItems: an empty folder disposes itself, and a folder with only
			// inactive items is switched off.
			if (activeItems.Count <= 0 && inactiveItems.Count <= 0)
			{
                //this folder is now empty -> remove it
                VALVINOR.OPC.Monitor.Auxiliaries.Debug.Print("OpcFolder remove, no items left, path: " + name);
				this.Dispose();
				return true;
			}
			else if (activeItems.Count <= 0 && folderState.Active)
			{
				SetFolderActive(false);
				return false;
			}
			return false;
		}

		/// <summary>
		/// change item state active/inactive
		/// </summary>
		/// <param name="item">item</param>
		/// <param name="active">change active/inactive</param>
		/// <returns>true=change successs, false=error</returns>
		public bool SetItemActive(Item item, bool Active)
		{
			if (item == null) return false;
			if (folder == null) return false;

            VALVINOR.OPC.Monitor.Auxiliaries.Debug.Print("Opc Subscription SetItemActive, " + item.Name + ", active: " + Active);
			bool result = false;

			TsCDaItem opcItem = item.UserData as TsCDaItem;
			if (opcItem != null)
			{
                string itemClientHandle = ((opcItem).ClientHandle != null) ? ((int)(opcItem).ClientHandle).ToString() : "";
                string itemSeverHandle = ((opcItem).ServerHandle != null) ? ((int)(opcItem).ServerHandle).ToString() : "";
                // The server handle is preferred as the new key, matching the keys that
                // ConnectNewItems writes after a successful add.
                string itemHandle = (itemSeverHandle != "") ? itemSeverHandle : itemClientHandle;

                lock (lockObject)
				{
					if (activeItems.Contains(itemClientHandle)) activeItems.Remove(itemClientHandle);
					if (activeItems.Contains(itemSeverHandle)) activeItems.Remove(itemSeverHandle);
					if (inactiveItems.Contains(itemClientHandle)) inactiveItems.Remove(itemClientHandle);
					if (inactiveItems.Contains(itemSeverHandle)) inactiveItems.Remove(itemSeverHandle);

                    if (Active)
                        activeItems.Add(itemHandle, item);
                    else
                        inactiveItems.Add(itemHandle, item);
				}
				// Success means only that a connection object was found; no server call is made
				// for the item itself.
				result = true; //only active/inactive were changed
			}
			else
				result = false;

			if (activeItems.Count <= 0 && folderState.Active)
				SetFolderActive(false);
			else if (activeItems.Count > 0 && !folderState.Active)
				SetFolderActive(true);

			return result;
		}

		/// <summary>
		/// Change item path
		/// </summary>
		/// <param name="item">item</param>
		/// <param name="itemPath">new path</param>
		/// <returns>Always True</returns>
		public bool SetItemPath(Item item, string itemPath)
		{
            TsCDaItem[] opcRemoveItems = new TsCDaItem[1];
			opcRemoveItems[0] = item.UserData as TsCDaItem;

			lock (lockObject)
			{
                string itemClientHandle = "";
                // The client handle and the server handle keys are each cleared from whichever
                // table holds them.
                if(opcRemoveItems[0].ClientHandle != null){
                    itemClientHandle = ((int)opcRemoveItems[0].ClientHandle).ToString();
                    if (activeItems.Contains(itemClientHandle))
                        activeItems.Remove(itemClientHandle);
                    else if (inactiveItems.Contains(itemClientHandle))
                        inactiveItems.Remove(itemClientHandle);
                }
                if(opcRemoveItems[0].ServerHandle != null){
                    itemClientHandle = ((int)opcRemoveItems[0].ServerHandle).ToString();
                    if (activeItems.Contains(itemClientHandle))
                        activeItems.Remove(itemClientHandle);
                    else if (inactiveItems.Contains(itemClientHandle))
                        inactiveItems.Remove(itemClientHandle);
                }
			}

            // The server removal comes before the re-add, so the server never holds two copies of
            // the item.
            folder.RemoveItems(opcRemoveItems);

            // add modified item
            item_index--;
			// The fresh handle is captured once, so the key used here matches the handle sent to
			// AddItems below.
			int item_index_temp = item_index;

			lock (lockObject)
			{
                // A temporary key under the new client handle lets callbacks find the item while
                // AddItems runs.
                if (item.IsActive)
                    activeItems.Add(item_index_temp.ToString(), item);
                else
                    inactiveItems.Add(item_index_temp.ToString(), item);
			}

			// The same TsCDaItem object is reused, with only ItemPath and ClientHandle replaced.
			opcRemoveItems[0].ItemPath = itemPath;

			//client item handle has to be a new unique value
			opcRemoveItems[0].ClientHandle = item_index_temp;
            TsCDaItemResult[] opcAddItemResult = folder.AddItems(opcRemoveItems);

			//error occured
			if (opcAddItemResult[0].Result != TsOpcResult.S_OK)
			{
				// On failure an error event is raised and the temporary key is removed, which
				// leaves the item in neither table.
				item.ErrorServer = true;
                Item[] arData = new Item[1];
				arData[0] = item;
				server.RaiseErrorChanged(arData);

				lock (lockObject)
				{
					if (activeItems.Contains(item_index_temp.ToString()))
						activeItems.Remove(item_index_temp.ToString());
					if (inactiveItems.Contains(item_index_temp.ToString()))
						inactiveItems.Remove(item_index_temp.ToString());
				}
			}
			else	//everything is ok!
			{
				// On success the temporary client handle key is swapped for the server handle key;
				// the Contains checks avoid adding a duplicate key.
				item.UserData = opcAddItemResult[0];
                string itemSeverHandle = ((int)opcAddItemResult[0].ServerHandle).ToString();

                lock (lockObject)
				{
					if (activeItems.Contains(item_index_temp.ToString()))
						activeItems.Remove(item_index_temp.ToString());
					if (inactiveItems.Contains(item_index_temp.ToString()))
						inactiveItems.Remove(item_index_temp.ToString());

					if (item.IsActive && (!activeItems.Contains(itemSeverHandle)))
						activeItems.Add(itemSeverHandle, item);
					else if (!item.IsActive && (!inactiveItems.Contains(itemSeverHandle)))
						inactiveItems.Add(itemSeverHandle, item);
				}
			}
			return true;
		}
		#endregion ItemChange...

		#region SetProperty...

		/// <summary>
		/// set update rate
		/// </summary>
		/// <param name="UpdateRate">UpdateRate</param>
		public void SetUpdateRate(int UpdateRate)
		{
			// actualUpdateRate is stored even when there is no subscription, so ActualUpdateRate
			// reports the requested value.
			if (UpdateRate != actualUpdateRate)
			{
				actualUpdateRate = UpdateRate;

				VALVINOR.OPC.Monitor.Auxiliaries.Debug.Print("OPC Subscription, set update rate: " + UpdateRate);

				if (folder == null || folderState == null) return;
				if (folderState.UpdateRate == UpdateRate) return;
                
                // A new state object carrying only UpdateRate is sent, and folderState is updated
                // only after ModifyState returns.
                TsCDaSubscriptionState state = new TsCDaSubscriptionState();
                state.UpdateRate = UpdateRate;
                folder.ModifyState(16, state);
				folderState.UpdateRate = UpdateRate;
			}
		}

		#endregion SetProperty...

		#region ReadWriteValue...

		/// <summary>
		/// synchronous read
		/// </summary>
		/// <param name="item">item</param>
		/// <returns>true=read success, false=error</returns>
		public bool ReadValueSync(Item item)
		{
			// Reads one item directly from the server and applies the same value, quality and
			// event rules as DataChangeHandler; it returns false on every failure path after
			// logging it.
			if (item == null) return false;
			
			TsCDaItem[] arReadItems = new TsCDaItem[1];
			TsCDaItem readOpcItem = null;
            // The TsCDaItemResult stored by a successful connect is preferred; the plain TsCDaItem
            // from before the result arrived is the fallback.
            TsCDaItemResult itemResult = item.UserData as TsCDaItemResult;

            if (itemResult == null)
			{
				readOpcItem = item.UserData as TsCDaItem;
				if (readOpcItem != null)
				{
					arReadItems[0] = readOpcItem;
				}
				else
				{
					VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this,
                        "OPC Sync read failed for " + item.Name + ", no valid connection data");
					return false;
				}
			}
			else
				arReadItems[0] = itemResult;

            TsCDaItemValueResult[] opcItemValue;
            try
            {
                opcItemValue = folder.Read(arReadItems); 
            }
            catch (Exception ex)
            {
                VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this,
                    "OPC Sync read failed for " + item.Name + ". Exception: " + ex);
                return false;
            }

			// A successful read that returns a null value still counts as a failure below.
			if (opcItemValue[0].Result.IsSuccess())
			{
				//value
				if (opcItemValue[0].Value != null)
				{
                    // Set by the same change rules as sendNotification in DataChangeHandler.
                    bool b = false;
                    if (item.DataType == null) 
                        item.DataType = new VALVINOR.OPC.Monitor.Auxiliaries.DataType(opcItemValue[0].Value.GetType());
                    item.Value = opcItemValue[0].Value;

					//quality
					if (opcItemValue[0].Quality.QualityBits != (byte)Quality.GOOD && opcItemValue[0].Quality.QualityBits != (byte)Quality.GOOD_NOVALUE1)
					{
						if ((!item.ErrorQuality) && (!item.ErrorServer))
							b = true;
						item.ErrorQuality = true;
					}
					else
					{
						if (item.ErrorQuality && !item.ErrorServer)
							b = true;
						item.ErrorQuality = false;
					}
					item.TextQuality = opcItemValue[0].Quality.ToString();

					//timestamp
					item.TextTimestamp = opcItemValue[0].Timestamp.ToString("HH:mm:ss.FFF");

					Item[] arData = new Item[1];
                    arData[0] = item;
					// Unlike DataChangeHandler, the value event is raised here whether or not the
					// subscription is active.
					server.RaiseValueChanged(arData);
					if (b)
						server.RaiseErrorChanged(arData);
					return true;
				}
				else
				{
                    VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this,
                        "OPC Sync read failed for " + item.Name + ", no value returned");
					return false;
				}
			}
			else
			{
				VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this, "OPC Sync read failed for " +
					item.Name + ", " + opcItemValue[0].Result.ToString());
				return false;
			}
		}

		/// <summary>
		/// write item value
		/// </summary>
		/// <param name="NewValue">value to write</param>
		/// <returns>true=write success, false=error</returns>
		public bool WriteValue(object NewValue, TsCDaItemResult item_result)
		{
			// False is returned only for null arguments; a write rejected by the server is logged
			// and then thrown as an Exception, so callers must catch it.
			if (NewValue == null || item_result == null) return false;

            TsCDaItemValue[] writeValues = new TsCDaItemValue[1];
			writeValues[0] = new TsCDaItemValue();
			// Only the server handle identifies the target, so the item must have been connected
			// successfully first.
			writeValues[0].ServerHandle = item_result.ServerHandle;
			writeValues[0].Value = NewValue;

            TsOpcItemResult[] opcItemValue = folder.Write(writeValues);
			if (!opcItemValue[0].Result.IsSuccess())
			{
				VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this, "OPC Write failed for " + item_result.ItemName + ", " + opcItemValue[0].Result.Description());
				throw new Exception("Write operation failed: " + opcItemValue[0].Result.Description());
			}
			return true;
		}

		#endregion ReadWriteValue...

		#region IDisposable Member

		// Dispose algorithm:
		// values set to null:
		// folder
		// folderState
		// server
		// activeItems, inactiveItems
		private bool isDisposed = false;
		public bool IsDisposed{get{return isDisposed;}}
		public void Dispose()
		{            
            if (!isDisposed)
			{
                try
                {
                    isDisposed = true;
                    VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this,
                        "OPC Subscription removed: " + server.Name + "/" + name, LogLevel.Info);

                    // The subscription is cancelled on a worker thread so this call returns after
                    // at most 3000 ms even if the server does not answer; the thread is aborted if
                    // it runs longer.
                    System.Threading.ThreadStart ts = new System.Threading.ThreadStart(DisposeOpcFolder);
                    System.Threading.Thread t = new System.Threading.Thread(ts);
                    // start the thread
                    t.Start();

                    //3 sec waits for completition
                    if (!t.Join(3000))
                    {
                        //not completed within 3 sec
                        t.Abort();
                        VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this, "OPC Subscription dispose failed/DCOM", LogLevel.Error);
                    }

                    // The fields are cleared only after the worker has finished or been aborted,
                    // because DisposeOpcFolder reads folder and server.
                    folder = null;
                    folderState = null;
                    server = null;
                    activeItems = null;
                    inactiveItems = null;
                }
                catch { }
            }

		}

		/// <summary>
		/// Runs on the worker thread started by Dispose: it switches the subscription off, cancels
		/// it on the server, detaches the handler and disposes it.
		/// </summary>
		private void DisposeOpcFolder(){

			SetFolderActive(false);

            try
            {
                server.opcDaServer.CancelSubscription(folder);
                // A new delegate instance removes the handler because delegates with the same
                // target and method compare equal.
                folder.DataChanged -= new TsCDaDataChangedHandler(DataChangeHandler);
                folder.Dispose();
            }
            catch (Exception ex)
            {
                VALVINOR.OPC.Monitor.Auxiliaries.Logger.AddMessage(this, "OpcFolder/DisposeOpcFolder, exception: " + ex.Message);
            }
        }
		#endregion
	}

	/// <summary>
	/// Fixed defaults read when a subscription is created.
	/// </summary>
	internal static class Options
	{
		///<summary>
		///  Gets a value indicating whether to automatically sort server browser nodes.
		///</summary>
		public static bool SortServerBrowserNodesAutomatically
		{
			get{ return sortServerBrowserNodesAutomatically; }
		}
        
		///<summary>
		///  Gets the default deadband.
		///</summary>
		public static float DefaultDeadband
		{
			get{ return defaultDeadband; }
		}
        
		///<summary>
		///  Gets the default keep alive time.
		///</summary>
		public static int DefaultKeepAlive
		{
			get{ return defaultKeepAlive; }
		}


		// default settings
		private static bool sortServerBrowserNodesAutomatically = true;
		/// <summary>
		/// A deadband of zero applies no deadband filtering to value changes.
		/// </summary>
		private static float defaultDeadband = 0.0f;
		/// <summary>
		/// Keep-alive time in milliseconds used for new subscriptions.
		/// </summary>
		private static int defaultKeepAlive = 10000;

	}
}
