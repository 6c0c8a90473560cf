/*
 * Reads, merges and writes XML license files. FromFile parses one .lic or .licd file,
 * FromDirectory loads every matching file in a folder in parallel and merges them into one
 * LicenseFile, and CreateLicdFileFromLicenseDataList writes a list back out with counts reset.
 * AddLicense keeps two views in step: _licenseCollection holds the top-level licenses in insertion
 * order, while _list maps the ident of every license and child to the first instance seen. A
 * repeated ident therefore adds its Count to the existing entry instead of adding a new license.
 * Idents are computed differently for declaration (.licd) files, a flag fixed per instance.
 */
namespace MIVEZA.License.Core.Data
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Xml;

    using MIVEZA.License.Core.Extensions;
    using MIVEZA.License.Core.HelpClasses;
    using MIVEZA.License.Core.Properties;
    using MIVEZA.License.Core.Results;

    using VALVINOR.TechnologyGuarding.Interfaces.Results;

    internal class LicenseFile
    {
        /// <summary>
        /// The extension decides the declaration flag when a single file is read, and the search
        /// pattern when a directory is read.
        /// </summary>
        internal static string LicenseDefinitionFileExtension = ".licd";

        internal static string LicenseFileExtension = ".lic";

        /// <summary>
        /// One static lock covers FromFile for all callers, so the parallel loop in FromDirectory
        /// parses its files one at a time.
        /// </summary>
        private static readonly object SynchronizationObject = new object();

        private readonly bool _isLicenseDeclarationFile;

        /// <summary>
        /// Keys are GetLicenseIdentString values of each added license and all of its children. An
        /// incoming license whose ident matches a child therefore adds its Count to that child.
        /// </summary>
        private readonly ConcurrentDictionary<string, LicenseData> _list =
            new ConcurrentDictionary<string, LicenseData>();

        /// <summary>
        /// Not readonly, because FromDirectory replaces this list with a de-duplicated copy; _list
        /// is left as it was.
        /// </summary>
        private List<LicenseData> _licenseCollection = new List<LicenseData>();

        public LicenseFile(bool isLicenseDeclarationFile = false)
        {
            this._isLicenseDeclarationFile = isLicenseDeclarationFile;
        }

        internal ReadOnlyCollection<LicenseData> Licenses
        {
            get
            {
                // The wrapper reflects later additions to the underlying list.
                return this._licenseCollection.AsReadOnly();
            }
        }

        internal static void CreateLicdFileFromLicenseDataList(
            FileInfo fileInfo,
            List<LicenseData> licenseDatas)
        {
            // The declaration flag is false here, so idents are computed in their non-declaration
            // form whatever the target file is.
            var licenseFile = new LicenseFile(false);
            foreach (LicenseData licenseData in licenseDatas)
            {
                // Count is reset on the caller's own objects before they are added, so merged
                // duplicates add zero and every written count is 0.
                licenseData.Count = 0;
                licenseFile.AddLicense(licenseData);
            }

            licenseFile.Save(fileInfo);
        }

        internal static GetLicenseFileResult FromDirectory(
            DirectoryInfo directoryInfo,
            SearchOption searchOption = SearchOption.AllDirectories,
            bool removeMultipleEntries = true)
        {
            var result = new GetLicenseFileResult();
            // Only the installed license folder, compared ignoring case, is read as declaration
            // files. This one choice sets both the search pattern and the ident form.
            bool isLicd =
                directoryInfo.FullName.Equals(
                    LicenseManager.InstalledLicenseFolder,
                    StringComparison.OrdinalIgnoreCase);
            var licenseFile = new LicenseFile(isLicd);
            result.LicenseFile = licenseFile;

            // A missing directory yields an empty LicenseFile and no status message.
            if (!directoryInfo.Exists)
            {
                return result;
            }

            IEnumerable<FileInfo> files =
                directoryInfo.EnumerateFiles(
                    "*" + (isLicd ? LicenseDefinitionFileExtension : LicenseFileExtension),
                    searchOption);

            var licenses = new BlockingCollection<LicenseData>();
            // Parsed licenses are buffered and added on the calling thread afterwards, because
            // AddLicense appends to a List<T>. Their order follows the order in which the files
            // finished.
            Parallel.ForEach(
                files,
                info =>
                {
                    GetLicenseFileResult getLicenseFileResult = FromFile(info);
                    if (getLicenseFileResult.LicenseFile != null
                        && getLicenseFileResult.LicenseFile.Licenses != null)
                    {
                        foreach (LicenseData licenseData in
                            getLicenseFileResult.LicenseFile.Licenses)
                        {
                            licenses.Add(licenseData);
                        }
                    }

                    result.AddResult(getLicenseFileResult);
                });

            foreach (LicenseData licenseData in licenses)
            {
                licenseFile.AddLicense(licenseData);
            }

            if (removeMultipleEntries)
            {
                var licenseDataComparer = new LicenseDataComparer();
                // Distinct keeps the first of each set the comparer treats as equal and drops the
                // rest; those dropped entries stay in _list.
                licenseFile._licenseCollection =
                    licenseFile._licenseCollection.Distinct(licenseDataComparer).ToList();
            }

            result.LicenseFile = licenseFile;
            return result;
        }

        internal static GetLicenseFileResult FromFile(FileInfo fileInfo)
        {
            lock (SynchronizationObject)
            {
                var result = new GetLicenseFileResult();

                // Any other extension returns an error message before a LicenseFile is assigned.
                if (!fileInfo.Extension.Equals(
                        LicenseFileExtension,
                        StringComparison.OrdinalIgnoreCase) && !fileInfo.Extension.Equals(
                            LicenseDefinitionFileExtension,
                            StringComparison.OrdinalIgnoreCase))
                {
                    result.StatusMessages.Add(
                        new StatusMessage(
                            new ArgumentException(Resources.Error_WrongLicenseFileExtensionGiven),
                            StatusMessageType.Error));
                    return result;
                }

                bool isLicenseDeclarationFile =
                    fileInfo.Extension.Equals(
                        LicenseDefinitionFileExtension,
                        StringComparison.OrdinalIgnoreCase);

                var licenseFile = new LicenseFile(isLicenseDeclarationFile);
                try
                {
                    using (
                        XmlReader reader = XmlReader.Create(
                            fileInfo.FullName,
                            new XmlReaderSettings
                                {
                                    CheckCharacters = true,
                                    CloseInput = true,
                                    IgnoreComments = true,
                                    IgnoreProcessingInstructions = true,
                                    IgnoreWhitespace = true
                                }))
                    {
                        var doc = new XmlDocument();
                        // Read and parse errors, and errors from FromXmlElement, are caught below
                        // and become an error status message. Licenses added before the exception
                        // stay in the returned file.
                        doc.Load(reader);

                        // The // path matches License elements at any depth, including nested
                        // ones, which the loop filters.
                        XmlNodeList xmlNodeList = doc.SelectNodes("//License");

                        if (xmlNodeList != null)
                        {
                            foreach (XmlElement xmlElement in xmlNodeList)
                            {
                                // && binds tighter than ||. The skipped cases are a License inside
                                // another License, and a License whose Licenses parent itself sits
                                // inside an element. So <Licenses><License/></Licenses> at the
                                // root is read, and so is a License under a category element.
                                if (xmlElement.ParentNode != null && (xmlElement.ParentNode.Name.Equals(
                                        "License") || xmlElement.ParentNode.Name.Equals("Licenses")
                                                   && xmlElement.ParentNode.ParentNode
                                                   is XmlElement))
                                {
                                    continue;
                                }

                                LicenseData licenseData =
                                    LicenseData.FromXmlElement(xmlElement, fileInfo);
                                // Elements that FromXmlElement cannot turn into a license are
                                // skipped without a status message.
                                if (licenseData == null)
                                {
                                    continue;
                                }

                                licenseFile.AddLicense(licenseData);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    result.StatusMessages.Add(new StatusMessage(ex, StatusMessageType.Error));
                }

                result.LicenseFile = licenseFile;
                return result;
            }
        }

        internal void AddLicense(LicenseData license)
        {
            string licenseIdent = license.GetLicenseIdentString(this._isLicenseDeclarationFile);
            LicenseData licenseData = this._list.ContainsKey(licenseIdent)
                                          ? this._list[licenseIdent]
                                          : null;

            // For a duplicate only the count is merged, e.g. an existing Count of 2 plus an
            // incoming 3 gives 5. The incoming object is otherwise discarded and not added to the
            // collection.
            if (licenseData != null)
            {
                licenseData.Count += license.Count;
                return;
            }

            this._licenseCollection.Add(license);

            // Registers the new license and its children. TryAdd keeps the first instance when two
            // share an ident.
            IEnumerable<LicenseData> licenses = license.EnumerateLicenses(true);
            foreach (LicenseData childLicense in licenses)
            {
                this._list.TryAdd(
                    childLicense.GetLicenseIdentString(this._isLicenseDeclarationFile),
                    childLicense);
            }
        }

        internal void AddLicenseFile(LicenseFile licenseFile)
        {
            if (licenseFile == null)
            {
                return;
            }

            // The other file's top-level licenses go through the same duplicate merge.
            foreach (LicenseData licenseData in licenseFile.Licenses)
            {
                this.AddLicense(licenseData);
            }
        }

        internal void Save(FileInfo fileInfo)
        {
            if (fileInfo.Directory != null)
            {
                // DirectoryInfo.Create does nothing when the directory already exists.
                fileInfo.Directory.Create();
            }

            this.WriteLicenseFile(fileInfo);
        }

        private void WriteLicenseFile(FileInfo fileInfo)
        {
            if (fileInfo.Directory != null)
            {
                fileInfo.Directory.Create();
            }

            XmlWriter xmlWriter = XmlWriter.Create(
                fileInfo.FullName,
                new XmlWriterSettings { Indent = true, CheckCharacters = true, CloseOutput = true, Encoding = Encoding.UTF8 });

            xmlWriter.WriteStartDocument();
            // The processing instruction is written before the Licenses root element.
            xmlWriter.WriteProcessingInstruction("LicenseFile", "Standard");
            xmlWriter.WriteStartElement("Licenses");

            this.WriteLicenses(xmlWriter);

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();
        }

        private void WriteLicenses(XmlWriter xmlWriter, bool withTypeStructure = true)
        {
            // Grouping applies only when every license has a non-empty category that differs from
            // both generic category texts; a single blank or generic category writes everything
            // flat. An empty collection passes All and writes an empty root.
            if (withTypeStructure && this.Licenses.All(
                    item =>
                    !string.IsNullOrEmpty(item.Category)
                    && !item.Category.Equals(Resources.LicenseCategoryText)
                    && !item.Category.Equals(Resources.SoftwareLicenseCategoryText)))
            {
                IEnumerable<string> licenseTypes = this.Licenses.Select(item => item.Category)
                    .Distinct();

                foreach (string licenseType in licenseTypes)
                {
                    IEnumerable<LicenseData> licenses =
                        this.Licenses.Where(item => item.Category.Equals(licenseType));

                    // The category string becomes the element name wrapping that category's
                    // licenses.
                    xmlWriter.WriteStartElement(licenseType);

                    foreach (LicenseData license in licenses)
                    {
                        license.WriteLicense(xmlWriter);
                    }

                    xmlWriter.WriteEndElement();
                }
            }
            else
            {
                foreach (LicenseData license in this.Licenses)
                {
                    license.WriteLicense(xmlWriter);
                }
            }
        }
    }
}
