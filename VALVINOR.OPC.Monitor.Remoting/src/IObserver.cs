/*
 * Defines the commands a receiver must handle to be attached to Cache. Each member mirrors a Cache
 * and ControlInterface method with the same signature, and bool results travel back to remote
 * callers as they are.
 */
using System;
using System.Collections.Specialized;

namespace VALVINOR.OPC.Monitor.Remoting
{
    public interface IObserver
    {
        void ConnectServer(string ServerName, string Location);
        bool SelectNode(string NodePath, bool Incremental);
        bool SelectNodes(StringCollection NodePathCollection, bool Incremental);
        void ClearSelection();
        void CreateFolder(string FolderName, int UpdateRate);
        bool SetUpdateRate(int UpdateRate);
        bool AddItem(string ServerName, string Location, string ItemPath);
        bool AddItems(string ServerName, string Location, StringCollection ItemPathCollection);
        bool DeleteItems();
        bool ReadItems();
        bool WriteItems(string ValueToWrite);
        void NewProject();
        
    }
}
