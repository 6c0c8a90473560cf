using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Dialogs;
using MIVEZA.License.Core.Extensions;
using MIVEZA.License.Core.HelpClasses;
using MIVEZA.License.Core.Results;
using VALVINOR.TechnologyGuarding.Interfaces;
using VALVINOR.TechnologyGuarding.Interfaces.Results;
using Version = MIVEZA.License.Core.HelpClasses.Version;

namespace MIVEZA.License.Core
{
    /// <summary>
    /// The licences installed on this computer (the definition files, .licd, of the installed licence folder),
    /// the licence files that a build writes (.lic, made through a handle from CreateLicenseFile), the licences of
    /// a watched folder, and the licences of the containers.
    /// </summary>
    public class LicenseManager : IMfcLicenseManager, ILicenseManager, IDisposable
    {
        private const string MissingLicenseFileHash = "The specified license filehash was not present in the internal license file list.";
        private static readonly object SynchronizationObject = new object();
        private static LicenseManager _instance;
        private static string _installedLicenseFolder = Path.Combine(Path.GetDirectoryName(typeof(LicenseManager).Assembly.Location), "Licenses");
        private readonly BlockingCollection<Exception> _errorList = new BlockingCollection<Exception>();
        private readonly ConcurrentDictionary<int, LicenseFile> _licenseFiles = new ConcurrentDictionary<int, LicenseFile>();
        private readonly ConcurrentDictionary<string, bool> _fileSystemWatcherLicenseFiles = new ConcurrentDictionary<string, bool>();
        private FileSystemWatcher _fileSystemWatcher;

        public static LicenseManager Instance
        {
            get { return Singleton; }
        }

        private static LicenseManager Singleton
        {
            get
            {
                lock (SynchronizationObject)
                {
                    return _instance ?? (_instance = new LicenseManager());
                }
            }
        }

        /// <summary>The folder of the installed licence definition files.</summary>
        public static string InstalledLicenseFolder
        {
            get { return _installedLicenseFolder; }
            set { _installedLicenseFolder = new DirectoryInfo(value).FullName.TrimEnd(Path.DirectorySeparatorChar); }
        }

        public ReadOnlyCollection<Exception> ErrorList
        {
            get { return _errorList.ToList().AsReadOnly(); }
        }

        /// <summary>The licences of the definition files in the installed licence folder, read at each call.</summary>
        public ReadOnlyCollection<LicenseData> InstalledLicenses
        {
            get { return LicenseFile.FromDirectory(new DirectoryInfo(InstalledLicenseFolder)).LicenseFile.Licenses; }
        }

        /// <summary>The installed licences and all their sub licences.</summary>
        public IEnumerable<LicenseData> FlatInstalledLicenses
        {
            get { return InstalledLicenses.SelectMany(item => item.EnumerateLicenses(true)); }
        }

        public void SetInstalledLicenseFolder(string path)
        {
            InstalledLicenseFolder = path;
        }

        /// <summary>Starts a new, empty licence file and returns its handle.</summary>
        public int CreateLicenseFile()
        {
            var licenseFile = new LicenseFile(false);
            _licenseFiles[licenseFile.GetHashCode()] = licenseFile;
            return licenseFile.GetHashCode();
        }

        public bool AddLicenseByIdent(int licenseFileHash, string licenseIdent, int count = 1, string pVersion = null)
        {
            return AddLicense(new AddLicenseParameter { LicenseFileHash = licenseFileHash, LicenseIdent = licenseIdent, Count = count, Version = pVersion });
        }

        public bool AddLicenseByLibraryName(int licenseFileHash, string name, int count = 1, string pVersion = null)
        {
            return AddLicense(new AddLicenseParameter { LicenseFileHash = licenseFileHash, LicenseIdent = name, Count = count, Version = pVersion });
        }

        public bool AddLicenseByOrderNumber(int licenseFileHash, string orderNumber, int count = 1, string pVersion = null)
        {
            return AddLicense(new AddLicenseParameter { LicenseFileHash = licenseFileHash, LicenseIdent = orderNumber, Count = count, Version = pVersion });
        }

        public bool AddMotionLicense(int licenseFileHash, string type, int axisCount, int channelCount = 1, int count = 1, string pVersion = null)
        {
            return AddLicense(new AddLicenseParameter { LicenseFileHash = licenseFileHash, Type = type, AxisCount = axisCount, ChannelCount = channelCount, Count = count, Version = pVersion });
        }

        /// <summary>
        /// Adds the installed licence that the parameter names to the licence file of its handle: a motion licence
        /// (Type given) is the smallest of that type with at least the axes and channels asked for; any other is
        /// the one whose ident, name or order number is the LicenseIdent, within whose version range the version
        /// lies. A licence that is not installed, or that has no order number, needs nothing in the file.
        /// </summary>
        internal bool AddLicense(AddLicenseParameter parameter)
        {
            LicenseFile licenseFile;
            if (!_licenseFiles.TryGetValue(parameter.LicenseFileHash, out licenseFile))
            {
                AddError(new ArgumentException(MissingLicenseFileHash));
                return false;
            }

            Version version;
            bool versioned = Version.TryParse(parameter.Version, out version);
            var license = string.IsNullOrEmpty(parameter.Type)
                ? FlatInstalledLicenses.FirstOrDefault(item => (item.IdentString == parameter.LicenseIdent || item.Name == parameter.LicenseIdent || item.OrderNumber == parameter.LicenseIdent)
                    && (!versioned || ((item.FromVersion == Version.Empty || item.FromVersion <= version) && (item.ToVersion == Version.Empty || version < item.ToVersion))))
                : FlatInstalledLicenses.Where(item => item.Type == parameter.Type && item.AxisCount >= parameter.AxisCount && item.ChannelCount >= parameter.ChannelCount)
                    .OrderBy(item => item.AxisCount).ThenBy(item => item.ChannelCount).FirstOrDefault();

            if (license != null && !string.IsNullOrEmpty(license.OrderNumber))
            {
                lock (licenseFile)
                {
                    licenseFile.AddLicense(license.CreateCopy(parameter.Count, true));
                }
            }
            return true;
        }

        /// <summary>Writes the licence file of the handle; a file without licences is written only when asked to.</summary>
        public bool SaveLicenseFile(int licenseFileHash, string filePath, bool createEmptyFile = false)
        {
            LicenseFile licenseFile;
            if (!_licenseFiles.TryGetValue(licenseFileHash, out licenseFile))
            {
                AddError(new ArgumentException(MissingLicenseFileHash));
                return false;
            }
            try
            {
                if (licenseFile.Licenses.Count > 0 || createEmptyFile)
                    licenseFile.Save(new FileInfo(filePath));
                return true;
            }
            catch (Exception ex)
            {
                AddError(ex);
                return false;
            }
        }

        /// <summary>The text of the last error, empty when there was none.</summary>
        public string GetLastError()
        {
            return _errorList.LastOrDefault()?.Message ?? string.Empty;
        }

        /// <summary>The number of licences that the licence files of the folder need.</summary>
        public int CheckFolderForLicenseNeed(string folder)
        {
            return GetLicenses(new DirectoryInfo(folder)).Sum(item => item.Count);
        }

        /// <summary>The licences of the licence files of the folder; without a folder, those of the watched folder.</summary>
        public ReadOnlyCollection<LicenseData> GetLicenses(DirectoryInfo directoryInfo = null)
        {
            return directoryInfo != null ? LicenseFile.FromDirectory(directoryInfo).LicenseFile.Licenses : GetLicensesFromFileSystemWatcherFiles();
        }

        /// <summary>Watches the folder for licence files that are written into it.</summary>
        public void InitializeFileSystemWatcher(DirectoryInfo directoryInfo)
        {
            DeInitializeFileSystemWatcher();
            _fileSystemWatcher = new FileSystemWatcher(directoryInfo.FullName, "*" + LicenseFile.LicenseFileExtension);
            _fileSystemWatcher.Created += FileSystemWatcherOnChanged;
            _fileSystemWatcher.Changed += FileSystemWatcherOnChanged;
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        public void DeInitializeFileSystemWatcher()
        {
            if (_fileSystemWatcher == null) return;
            _fileSystemWatcher.EnableRaisingEvents = false;
            _fileSystemWatcher.Dispose();
            _fileSystemWatcher = null;
            _fileSystemWatcherLicenseFiles.Clear();
        }

        private void FileSystemWatcherOnChanged(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            _fileSystemWatcherLicenseFiles[fileSystemEventArgs.FullPath] = true;
        }

        /// <summary>The licences of the files written into the watched folder, equal licences added up.</summary>
        private ReadOnlyCollection<LicenseData> GetLicensesFromFileSystemWatcherFiles()
        {
            var licenseFile = new LicenseFile(false);
            foreach (var path in _fileSystemWatcherLicenseFiles.Keys.Where(File.Exists))
            {
                licenseFile.AddLicenseFile(LicenseFile.FromFile(new FileInfo(path)).LicenseFile);
            }
            return licenseFile.Licenses;
        }

        /// <summary>The licences of all containers of this computer and, with searchInLan, of its network.</summary>
        public GetLicensesResult GetAvailableLicenses(bool searchInLan = false)
        {
            var result = new GetLicensesResult();
            var containers = Programming.Instance.GetLicenseContainers(searchInLan: searchInLan);
            result.AddResult(containers);
            foreach (var container in containers.LicenseContainers)
                result.AddResult(container.GetLicenses());
            return result;
        }

        public IResult GetLicenseFromTicket(string[] ticketIds, string serverUrl = null, bool activateLicense = false)
        {
            return Programming.Instance.GetLicenseFromTicket(ticketIds, serverUrl, activateLicense);
        }

        public IGetLicensesResult GetLicenseInformationFromTickets(string[] ticketIds, string serverUrl = null)
        {
            return Programming.Instance.GetLicenseInformationFromTickets(ticketIds, serverUrl);
        }

        public IResult ActivateLicense(ILicenseData licenseToActivate)
        {
            return Programming.Instance.ActivateLicense((LicenseData)licenseToActivate);
        }

        IEnumerable<ILicenseData> ILicenseManager.GetAvailableLicenses()
        {
            return GetAvailableLicenses().Licenses;
        }

        /// <summary>Shows the licensing dialog and returns what the user did in it.</summary>
        ILicenseDialogResult ILicenseManager.ShowLicenseDialog()
        {
            using (var form = new ProductLicenseForm())
            {
                form.ShowDialog();
                return form.LicenseDialogResult;
            }
        }

        public void Dispose()
        {
            DeInitializeFileSystemWatcher();
        }

        private void AddError(Exception exception)
        {
            _errorList.Add(exception);
        }

        bool IMfcLicenseManager.AddLicenseByIdentIf(int licenseFileHash, string licenseIdent, int count, string pVersion)
        {
            return AddLicenseByIdent(licenseFileHash, licenseIdent, count, pVersion);
        }

        bool IMfcLicenseManager.AddLicenseByLibraryNameIf(int licenseFileHash, string name, int count, string pVersion)
        {
            return AddLicenseByLibraryName(licenseFileHash, name, count, pVersion);
        }

        bool IMfcLicenseManager.AddLicenseByOrderNumberIf(int licenseFileHash, string orderNumber, int count, string pVersion)
        {
            return AddLicenseByOrderNumber(licenseFileHash, orderNumber, count, pVersion);
        }

        bool IMfcLicenseManager.AddMotionLicenseIf(int licenseFileHash, string type, int axisCount, int channelCount, int count, string pVersion)
        {
            return AddMotionLicense(licenseFileHash, type, axisCount, channelCount, count, pVersion);
        }

        int IMfcLicenseManager.CreateLicenseFileIf()
        {
            return CreateLicenseFile();
        }

        string IMfcLicenseManager.GetLastErrorIf()
        {
            return GetLastError();
        }

        IMfcLicenseManager IMfcLicenseManager.InstanceIf()
        {
            return this;
        }

        bool IMfcLicenseManager.SaveLicenseFileIf(int licenseFileHash, string filePath)
        {
            return SaveLicenseFile(licenseFileHash, filePath);
        }
    }

    /// <summary>Hands the licence manager to native callers.</summary>
    public class LicenseManagerFactory : IMfcLicenseManagerFactory
    {
        public IMfcLicenseManager GetInstance()
        {
            return LicenseManager.Instance;
        }
    }
}
