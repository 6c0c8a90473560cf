/*
 * Wraps a FileSystemWatcher and turns its change, create, delete and rename notifications into
 * ExtendedFileSystemWatcherEventArgs. Repeats for one path that arrive within eventSpamTime
 * milliseconds are dropped. Each accepted notification is queued in a blocking collection, and a
 * task is started for it on the scheduler captured at construction. That task hands the oldest
 * queued item to Changed and then removes it. Nothing arrives until EnableRaisingEvents is set to
 * true, because the constructor leaves the inner watcher at its default.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace VALVINOR.Core.IO
{
    public class ExtendedFileSystemWatcher : IDisposable
    {
        private readonly FileSystemWatcher _fileSystemWatcher;
        private readonly BlockingCollection<ExtendedFileSystemWatcherEventArgs> _fileSystemWatcherEventDataList;
        private readonly int _eventSpamTime = 100;
        private TaskScheduler _taskScheduler;

        /// <summary>
        ///     Alle 100ms können Filesystemwatcher events geworfen werden.
        /// </summary>
        /// <param name="eventSpamTime">Zwischen dieser Zeit wird das Event Changed nicht ausgelöst</param>
        public ExtendedFileSystemWatcher(string path, string filter = "*.*", int eventSpamTime = 100)
        {
            // Changed handlers run on the constructing thread's synchronization context.
            // FromCurrentSynchronizationContext throws InvalidOperationException if that thread
            // has no context, so construct this on a UI or other context-bearing thread.
            _taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            _fileSystemWatcherEventDataList = new System.Collections.Concurrent.BlockingCollection<ExtendedFileSystemWatcherEventArgs>();
            _eventSpamTime = eventSpamTime;
            _fileSystemWatcher = new FileSystemWatcher(path, filter);
            // All four notification kinds share one handler, so the duplicate window for a path
            // applies across change types.
            _fileSystemWatcher.Changed += FileSystemWatcherOnChanged;
            _fileSystemWatcher.Created += FileSystemWatcherOnChanged;
            _fileSystemWatcher.Deleted += FileSystemWatcherOnChanged;
            _fileSystemWatcher.Error += FileSystemWatcherOnError;
            _fileSystemWatcher.Renamed += FileSystemWatcherOnChanged;
        }

        /// <summary>
        /// Runs once for each accepted event. With no subscriber, it discards the oldest queued
        /// item. Otherwise it passes that item to Changed and removes it only after the handlers
        /// return, so the duplicate check still sees it meanwhile.
        /// </summary>
        private void RaiseChangedEvent()
        {
            if (Changed == null)
            {
                ExtendedFileSystemWatcherEventArgs droppedEventData;
                _fileSystemWatcherEventDataList.TryTake(out droppedEventData);
                return;
            }
            var eventData = _fileSystemWatcherEventDataList.FirstOrDefault();
            if (eventData == null) return;
            Changed(this, eventData);
            _fileSystemWatcherEventDataList.TryTake(out eventData);
        }

        private void FileSystemWatcherOnError(object sender, ErrorEventArgs errorEventArgs)
        {
            ;
        }

        /// <summary>
        /// The event is queued if the queue is empty, if the newest queued item has another
        /// FullPath, or if that item is more than _eventSpamTime ms older. Example with 100: an
        /// event for a.txt at .000 is still queued, so one at .040 is dropped and one at .150 is
        /// queued. Only the newest item still in the queue is checked, so after delivery the next
        /// event for that path is always accepted.
        /// </summary>
        private void FileSystemWatcherOnChanged(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            ExtendedFileSystemWatcherEventArgs eventArgs;
            var fileSystemRenameEventArgs = fileSystemEventArgs as RenamedEventArgs;
            if (fileSystemRenameEventArgs != null)
                eventArgs = new ExtendedFileSystemWatcherEventArgs(fileSystemEventArgs.Name,
                    fileSystemEventArgs.FullPath, fileSystemEventArgs.ChangeType, fileSystemRenameEventArgs.OldName,
                    fileSystemRenameEventArgs.OldFullPath);
            else
                eventArgs = new ExtendedFileSystemWatcherEventArgs(fileSystemEventArgs.Name, fileSystemEventArgs.FullPath,
                    fileSystemEventArgs.ChangeType);

            var lastOrDefault = _fileSystemWatcherEventDataList.LastOrDefault();
            if (lastOrDefault == null || !lastOrDefault.FullPath.Equals(eventArgs.FullPath) ||
                (lastOrDefault.FullPath.Equals(eventArgs.FullPath) && eventArgs.DateTime.Subtract(lastOrDefault.DateTime).TotalMilliseconds > _eventSpamTime))
                _fileSystemWatcherEventDataList.Add(eventArgs);
            else
                return;

            var task = new Task(RaiseChangedEvent);
            task.Start(_taskScheduler);
        }

        public string Filter
        {
            set { if (_fileSystemWatcher != null) _fileSystemWatcher.Filter = value; }
            get { return _fileSystemWatcher == null ? null : _fileSystemWatcher.Filter; }
        }

        public string Path
        {
            set { if (_fileSystemWatcher != null) _fileSystemWatcher.Path = value; }
            get { return _fileSystemWatcher == null ? null : _fileSystemWatcher.Path; }
        }


        public NotifyFilters NotifyFilter
        {
            set { if (_fileSystemWatcher != null) _fileSystemWatcher.NotifyFilter = value; }
            get { return _fileSystemWatcher == null ? NotifyFilters.Attributes : _fileSystemWatcher.NotifyFilter; }
        }

        /// <summary>
        /// Until this is set to true, the handlers above never fire.
        /// </summary>
        public bool EnableRaisingEvents
        {
            set { if (_fileSystemWatcher != null) _fileSystemWatcher.EnableRaisingEvents = value; }
            get { return _fileSystemWatcher != null && _fileSystemWatcher.EnableRaisingEvents; }
        }

        public bool IncludeSubdirectories
        {
            set { if (_fileSystemWatcher != null) _fileSystemWatcher.IncludeSubdirectories = value; }
            get { return _fileSystemWatcher != null && _fileSystemWatcher.IncludeSubdirectories; }
        }

        /// <summary>
        /// Changed is cleared first, so delivery tasks that are already scheduled discard their
        /// items instead of calling handlers. Then the inner watcher is stopped, unhooked and
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            Changed = null;
            _fileSystemWatcher.EnableRaisingEvents = false;

            _fileSystemWatcher.Changed -= FileSystemWatcherOnChanged;
            _fileSystemWatcher.Created -= FileSystemWatcherOnChanged;
            _fileSystemWatcher.Deleted -= FileSystemWatcherOnChanged;
            _fileSystemWatcher.Error -= FileSystemWatcherOnError;
            _fileSystemWatcher.Renamed -= FileSystemWatcherOnChanged;
            _fileSystemWatcher.Dispose();
            _taskScheduler = null;
        }

        public event ExtendedFileSystemWatcherEventHandler Changed;
    }
}
