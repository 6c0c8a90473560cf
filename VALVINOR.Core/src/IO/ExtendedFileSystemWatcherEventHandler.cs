namespace VALVINOR.Core.IO
{
    public delegate void ExtendedFileSystemWatcherEventHandler(object sender, ExtendedFileSystemWatcherEventArgs e);
}
