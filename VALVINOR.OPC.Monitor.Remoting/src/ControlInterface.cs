/*
 * Exposes the monitor's commands as a remotable object whose methods each fetch the shared Cache
 * and pass arguments and results through it unchanged. It keeps no state, so every
 * ControlInterface instance reaches the same observer, whichever one is attached when the call
 * runs.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace VALVINOR.OPC.Monitor.Remoting
{
    /// <summary>
    /// Deriving from MarshalByRefObject makes remote callers hold a proxy, so calls execute in the
    /// process that created the object, where the Cache and its attached observer live.
    /// </summary>
    public class ControlInterface : MarshalByRefObject
    {
        public void ConnectServer(string ServerName, string Location)
        {
            // GetInstance is called on each request rather than stored, so a receiver attached
            // after this object was created is still reached.
            Cache.GetInstance().ConnectServer(ServerName, Location);
        }

        public bool SelectNode(string NodePath, bool Incremental)
        {
            return Cache.GetInstance().SelectNode(NodePath, Incremental);
        }

        public bool SelectNodes(StringCollection NodePathCollection, bool Incremental)
        {
            return Cache.GetInstance().SelectNodes(NodePathCollection, Incremental);
        }

        public void ClearSelection()
        {
            Cache.GetInstance().ClearSelection();
        }

        public void CreateFolder(string FolderName, int UpdateRate)
        {
            Cache.GetInstance().CreateFolder(FolderName, UpdateRate);
        }

        public bool SetUpdateRate(int UpdateRate)
        {
            return Cache.GetInstance().SetUpdateRate(UpdateRate);
        }

        public bool AddItem(string ServerName, string Location, string ItemPath)
        {
            return Cache.GetInstance().AddItem(ServerName, Location, ItemPath);
        }

        public bool AddItems(string ServerName, string Location, StringCollection ItemPathCollection)
        {
            return Cache.GetInstance().AddItems(ServerName, Location, ItemPathCollection);
        }

        public bool DeleteItems()
        {
            return Cache.GetInstance().DeleteItems();
        }

        public bool ReadItems()
        {
            return Cache.GetInstance().ReadItems();
        }

        public bool WriteItems(string ValueToWrite)
        {
            return Cache.GetInstance().WriteItems(ValueToWrite);
        }

        public void NewProject()
        {
            Cache.GetInstance().NewProject();
        }
    }
}
