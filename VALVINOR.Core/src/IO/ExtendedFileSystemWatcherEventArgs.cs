/*
 * Holds one file system notification without change: name, full path, change type, the old name
 * and path for renames, and a local timestamp. ExtendedFileSystemWatcher compares FullPath and
 * DateTime between instances to drop repeats.
 */
using System;
using System.IO;

namespace VALVINOR.Core.IO
{
    public class ExtendedFileSystemWatcherEventArgs
    {
        private readonly string _name;
        private readonly string _fullPath;
        private readonly WatcherChangeTypes _changeType;
        private readonly DateTime _dateTime;
        private readonly string _oldName;
        private readonly string _oldFullPath;

        public ExtendedFileSystemWatcherEventArgs(string name,
            string fullPath,
            WatcherChangeTypes changeType,
            string oldName = null,
            string oldFullPath = null)
        {
            _name = name;
            _fullPath = fullPath;
            _changeType = changeType;
            // The timestamp is the moment this object is built, not the time the file changed, and
            // the duplicate window is measured from it.
            _dateTime = DateTime.Now;
            _oldFullPath = oldFullPath;
            _oldName = oldName;
        }

        public string FullPath { get { return _fullPath; } }

        public DateTime DateTime { get { return _dateTime; } }

        public WatcherChangeTypes ChangeType { get { return _changeType; } }

        public string Name { get { return _name; } }

        public string OldFullPath { get { return _oldFullPath; } }

        public string OldName { get { return _oldName; } } 
    }
    
}
