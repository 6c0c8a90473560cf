/*
 * Routes monitoring commands through one shared Cache object to the IObserver most recently passed
 * to Attach. GetInstance creates that object on first use and returns it afterwards. Each instance
 * method hands its arguments to the static Observer and returns its result unchanged, so a
 * receiver must be attached before any command arrives.
 */
using System;
using System.Collections.Specialized;

namespace VALVINOR.OPC.Monitor.Remoting
{
    public class Cache
    {
        /// <summary>
        /// Holds the single instance and stays null until the first GetInstance call.
        /// </summary>
        private static Cache myInstance;
        /// <summary>
        /// Because this is static and public, every caller shares it and it can also be replaced
        /// directly without going through Attach.
        /// </summary>
        public static IObserver Observer;

        /// <summary>
        /// The constructor is private, so GetInstance is the only way to obtain an instance.
        /// </summary>
        private Cache()
        {
        }

        public static void Attach(IObserver observer)
        {
            // Overwrites any earlier receiver, so later commands go only to this one.
            Observer = observer;
        }

        public static Cache GetInstance()
        {
            if (myInstance == null)
            {
                myInstance = new Cache();
            }
            return myInstance;
        }

        public void ConnectServer(string ServerName, string Location)
        {
            // Throws NullReferenceException while no observer is attached, as does every
            // forwarding method below.
            Observer.ConnectServer(ServerName, Location);
        }

        public bool SelectNode(string NodePath, bool Incremental)
        {
            return Observer.SelectNode(NodePath, Incremental);
        }

        public bool SelectNodes(StringCollection NodePathCollection, bool Incremental)
        {
            return Observer.SelectNodes(NodePathCollection, Incremental);
        }

        public void ClearSelection()
        {
            Observer.ClearSelection();
        }

        public void CreateFolder(string FolderName, int UpdateRate)
        {
            Observer.CreateFolder(FolderName, UpdateRate);
        }

        public bool SetUpdateRate(int UpdateRate)
        {
            return Observer.SetUpdateRate(UpdateRate);
        }

        public bool AddItem(string ServerName, string Location, string ItemPath)
        {
            return Observer.AddItem(ServerName, Location, ItemPath);
        }

        public bool AddItems(string ServerName, string Location, StringCollection ItemPathCollection)
        {
            return Observer.AddItems(ServerName, Location, ItemPathCollection);
        }

        public bool DeleteItems()
        {
            return Observer.DeleteItems();
        }

        public bool ReadItems()
        {
            return Observer.ReadItems();
        }

        public bool WriteItems(string ValueToWrite)
        {
            return Observer.WriteItems(ValueToWrite);
        }

        public void NewProject()
        {
            Observer.NewProject();
        }
    }
}
