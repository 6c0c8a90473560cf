/*
 * Represents one license container and routes work on it to the Programming singleton. A container
 * is either a CodeMeter box (a hardware stick or a software license container) described by a
 * CmBoxInfo, or a context file on disk. The internal constructor must set Name and Source before
 * it calls the helpers, because those helpers pass this object to Programming. Identify,
 * IdentifyAsync, LoadUpdateFile and SaveContextFile catch exceptions and turn them into status
 * messages in a Result. SetLicenses compares the requested licenses with those already on the
 * container and splits the difference into licenses to activate and licenses to return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeMeter;
using MIVEZA.License.Core.Extensions;
using MIVEZA.License.Core.HelpClasses;
using MIVEZA.License.Core.Properties;
using MIVEZA.License.Core.Results;
using VALVINOR.TechnologyGuarding.Interfaces;
using VALVINOR.TechnologyGuarding.Interfaces.Results;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using VALVINOR.Core.Extensions;

namespace MIVEZA.License.Core.Data
{
    /// <summary>
    /// The instance is either box-backed (_cmBox set) or file-backed (_cmBox null,
    /// _fileSerialNumber set). Members that read _cmBox, such as GetTime and SetContainerType, need
    /// the box-backed form.
    /// </summary>
    public class LicenseContainer : IDisposable
    {
        // Member
        private readonly CmBoxInfo _cmBox;
        /// <summary>
        /// This is set only by the file constructor. The SerialNumber property returns it when no
        /// CmBoxInfo is present.
        /// </summary>
        private readonly string    _fileSerialNumber;

        // Constructor
        public LicenseContainer(FileInfo fileInfo)
        {
            // The comparison ignores case, so a file with the extension in upper case is also
            // accepted. Any other extension throws before any field is set.
            if(!fileInfo.Extension.Equals(Resources.FileExtension_ContextFile, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException(Resources.FileBasedContainer_WrongFileExtension);

            // A file container keeps Type Unknown. Nothing in the file constructor derives a type
            // from the file contents.
            Type       = LicenseContainerType.Unknown;
            Source     = LicenseContainerSource.File;
            FileInfo   = fileInfo;
            // The name is the file name without its extension. For a file "ABC.ext" this gives
            // "ABC".
            Name       = fileInfo.GetNameWithoutExtension(); //BoxMask (without extension)
            // This opens and reads the whole file during construction. The value is null when no
            // line starts with "[Context".
            _fileSerialNumber = this.LoadSerialNumberFromFile(fileInfo);
        }

        /// <summary>
        /// With a null cmBox the constructor returns at once. Name is then left unset, and Type and
        /// Source keep their default enum values.
        /// </summary>
        internal LicenseContainer(CmBoxInfo cmBox, LicenseContainerSource source = LicenseContainerSource.Local
        , LicenseContainerType type = LicenseContainerType.Unknown)
        {
            this._cmBox = cmBox;
            if(this._cmBox == null)
                return;

            // The base name is "{BoxMask}-{SerialNumber}". For BoxMask 3 and SerialNumber 1234
            // this gives "3-1234", which AddBoxNameToContainerName may extend.
            this.Name     = string.Format("{0}-{1}", cmBox.BoxMask, cmBox.SerialNumber);
            this.Type     = type;
            this.Source   = source;
            
            // These three calls must come after Name, Type and Source are assigned. They either
            // read those values or pass this object to Programming.
            this.AddBoxNameToContainerName();
            // SetContainerType is called with no argument, so it works out Type from BoxKeyId and
            // Source. This replaces the value assigned from the type parameter just above.
            this.SetContainerType();
            this.SetSoftwareLicenseFirmCode();
        }

        // Properties
        public UInt32 SoftwareLicenseFirmCode { get; private set; }
        /// <summary>
        /// Name can carry a box-name suffix that SerialNumber never has. Use SerialNumber when a
        /// stable identifier is needed.
        /// </summary>
        public string Name                    { get; private set; } //BoxName (or message file name) + SerialNumber
        /// <summary>
        /// For a box this rebuilds "{BoxMask}-{SerialNumber}" on every read. It is therefore
        /// unaffected by any box-name suffix added to Name.
        /// </summary>
        public string SerialNumber            { get { return this._cmBox == null
                                                  /* context file */ ? this._fileSerialNumber
                                                  /* stick, SWL   */ : string.Format("{0}-{1}", this._cmBox.BoxMask, this._cmBox.SerialNumber); } }
        /// <summary>
        /// Type and Source have internal setters, so code elsewhere in the assembly can reclassify
        /// a container after construction.
        /// </summary>
        public LicenseContainerType   Type    { get; internal set; }
        public LicenseContainerSource Source  { get; internal set; }

        // Internal Properties
        internal CmBoxInfo CmBoxInfo { get { return this._cmBox; } }
        internal FileInfo FileInfo   { get; set; }

        // Overwritten Methods
        public override string ToString()
        {
            // This yields, for example, "Stick.3-1234 (Name) ".
            return string.Format("{0}.{1}", this.Type, this.Name);
        }

        // Public Methods
        public void Dispose()
        {
        }

        /// <summary>
        /// A null licenseParameters is passed on unchanged to Programming.GetLicensesFromContainer.
        /// </summary>
        public GetLicensesResult GetLicenses(GetLicenseParameters licenseParameters = null)
        {
            return Programming.Instance.GetLicensesFromContainer(this, licenseParameters);
        }

        /// <summary>
        /// This opens a CodeMeter access handle to the box, reads the box time and always releases
        /// the handle. It returns DateTime.MinValue when the box time cannot be read.
        /// </summary>
        public DateTime GetTime()
        {
            var dateTime = DateTime.MinValue;
            var cmApi = new Api();
            // NoUserLimit and Force are combined in Ctrl. Access goes through the box mask of this
            // container's CmBoxInfo.
            var accessData = new CmAccess2 { Ctrl = CmAccess.Option.NoUserLimit | CmAccess.Option.Force, BoxMask = this._cmBox.BoxMask };
            var sysEntry = cmApi.CmAccess2(CmAccessOption.LocalLan, accessData);
            try
            {
                if (!(cmApi.CmGetInfo(sysEntry, CmGetInfoOption.BoxTime) is CmBoxTime boxTime)) return dateTime; //get first is ok: license file or SWL -> only one (local) container
                // The box time is converted to local time, so callers get a local DateTime and not
                // the box's own time base.
                dateTime       = boxTime.BoxTime.GetDateTime().ToLocalTime();
            }
            catch (Exception)
            {
                // Any failure inside the try, including in the conversion, is reported as
                // DateTime.MinValue rather than thrown.
                dateTime = DateTime.MinValue;
            }
            finally
            {
                // This runs on both the early return and the exception path, so the handle from
                // CmAccess2 is released in every case past that call.
                cmApi.CmRelease(sysEntry);
            }
            return dateTime;
        }
        /// <summary>
        /// The blink runs synchronously through Programming. Unlike IdentifyAsync, no CanBlink
        /// check is made here.
        /// </summary>
        public Result Identify(LicenseContainerBlinkColor color = LicenseContainerBlinkColor.Green, int blinkCount = 10, int interval = 500)
        {
            var result = new Result();
            try
            {
                Programming.Instance.ActivateContainerBlinkSync(this, color, blinkCount, interval);
            }
            catch (Exception ex)
            {
                result.StatusMessages.Add(new StatusMessage(ex));
            }
            return result;
        }
        /// <summary>
        /// Programming.ActivateContainerBlinkAsync starts the blink, and the method returns a
        /// Result without waiting for it.
        /// </summary>
        public Result IdentifyAsync(LicenseContainerBlinkColor color = LicenseContainerBlinkColor.Green, int blinkCount = 10, int interval = 500)
        {
            var result = new Result();
            try
            {
                // A container that cannot blink throws here. The catch below turns this into a
                // status message, so the caller sees an error result rather than an exception.
                if(!this.CanBlink()) throw new ArgumentException(Resources.FileBasedContainer_BlinkNotPossible);
                Programming.Instance.ActivateContainerBlinkAsync(this, color, blinkCount, interval);
            }
            catch (Exception ex)
            {
                result.StatusMessages.Add(new StatusMessage(ex));
            }
            return result;
        }
        /// <summary>
        /// The Result gets both the load result and a status message built from
        /// Programming.GetLastError. That message is added even when the load itself succeeded.
        /// </summary>
        public Result LoadUpdateFile(string filePath)
        {
            var result = new Result();
            try
            {
                var actResult = Programming.Instance.LoadUpdateFileToContainer(this, new FileInfo(filePath));
                result.AddResult(actResult);
                result.StatusMessages.Add(new StatusMessage(Programming.Instance.GetLastError()));
            }
            catch (Exception ex)
            {
                result.StatusMessages.Add(new StatusMessage(ex));
            }
            return result;
        }
        /// <summary>
        /// GetLicenses is called first and its return value ignored. Programming then writes the
        /// context file for this container to filePath.
        /// </summary>
        public Result SaveContextFile(string filePath)
        {
            var result = new Result();
            try
            {
                this.GetLicenses();
                var actResult = Programming.Instance.CreateContextFileFromContainer(this, new FileInfo(filePath));
                result.AddResult(actResult);
                result.StatusMessages.Add(new StatusMessage(Programming.Instance.GetLastError()));
            }
            catch (Exception ex)
            {
                result.StatusMessages.Add(new StatusMessage(ex));
            }
            return result;
        }
        /// <summary>
        /// The method refuses file containers without a target file, LAN containers, a missing
        /// server and licenses invalid on this container. It then lists the existing licenses, adds
        /// zero-count copies of unrequested existing licenses, and sends each difference to
        /// activation or return. It adds entries to the caller's licenseDatas list.
        /// </summary>
        public Result SetLicenses(List<LicenseData> licenseDatas, SetLicenseParameters licenseParameters)
        {
            var result = new Result();
            // A null licenseParameters is replaced by SetLicenseParameters.DefaultParameters
            // before any check reads it.
            licenseParameters = licenseParameters ?? SetLicenseParameters.DefaultParameters;

            if (this.Source == LicenseContainerSource.File && licenseParameters.FileInfo == null)
            {
                result.StatusMessages.Add(new StatusMessage(new Exception(Resources.FileBasedContainer_SetLicenseNotPossible)));
                return result;
            }
            if (this.Source == LicenseContainerSource.LocalAreaNetwork)
            {
                result.StatusMessages.Add(new StatusMessage(new Exception(Resources.LanBasedContainer_DataChangeNotPossible)));
                return result;
            }
            if (licenseParameters.LicenseServer == null)
            {
                result.StatusMessages.Add(new StatusMessage(new Exception(Resources.Error_Server_Missing)));
                return result;
            }
            if (!licenseDatas.AreValidOnContainer(this))
            {
                result.StatusMessages.Add(new StatusMessage(new Exception(Resources.Error_LicenseInvalid_OnContainer)));
                return result;
            }

            // The existing licenses are read from the same server that will be used for
            // activation.
            var getLicenseParameters   = new GetLicenseParameters(licenseParameters.LicenseServer);
            var existingLicenseDatares = this.GetLicenses(getLicenseParameters);
            var asLicensesToActivate   = new List<LicenseData>();
            var restLicensesToReturn   = new List<LicenseData>();
            if (existingLicenseDatares.HasError)
            {
                result.AddResult(existingLicenseDatares);
                return result;
            }
            // An existing license missing from the request, with UsagePeriod 0, is added as a copy
            // with Count 0. Its delta then becomes negative and it is returned in full. Licenses
            // with a usage period are left untouched.
            foreach (var existingLicense in existingLicenseDatares.Licenses)
            {
                // SingleOrDefault throws if more than one requested license has this ident, so
                // idents must be unique in licenseDatas.
                var matchingNewLicense = licenseDatas.SingleOrDefault(item => item.GetLicenseIdent().Equals(existingLicense.GetLicenseIdent()));
                if (matchingNewLicense != null) continue;
                if (existingLicense.UsagePeriod == 0)
                {
                    // This copy keeps the properties of the existing license, so the loop below
                    // matches it to the existing entry by ident. For existing Count 2 this gives
                    // delta 0 - 2 = -2, which returns 2.
                    var licenseCopy       = new LicenseData(existingLicense) { Count = 0 };
                    licenseDatas.Add(licenseCopy);
                }
            }
            // This loop runs over licenseDatas after the additions above, so the zero-count copies
            // are processed too.
            foreach (var newLicense in licenseDatas)
            {
                // A requested license with no existing counterpart is activated with its full
                // Count.
                var matchingExistingLicense = existingLicenseDatares.Licenses.SingleOrDefault(item => item.GetLicenseIdent().Equals(newLicense.GetLicenseIdent()));
                if (matchingExistingLicense == null)
                {
                    asLicensesToActivate.Add(newLicense);
                    continue;
                }

                // Software licenses with ticket must be fully activated not just delta, because new ticket counter is not added to existing one (compare behavior of feature-licenses)
                if (newLicense.IsSoftwareLicense && !licenseParameters.TicketIdentList.IsNullOrEmpty())
                {
                    asLicensesToActivate.Add(newLicense);
                    continue;
                }

                // Delta is requested minus existing. Requested 5 and existing 3 gives +2, which
                // activates 2. Requested 1 and existing 4 gives -3, which returns 3. Equal counts
                // are skipped.
                var delta = newLicense.Count - matchingExistingLicense.Count;
                if (delta == 0)
                {
                    continue;
                }
                if (delta < 0)
                {
                    // The return copy is built from the existing license, and its Count is the
                    // positive surplus.
                    var restLicenseCopy = new LicenseData(matchingExistingLicense) { Count = delta * -1 };
                    restLicensesToReturn.Add(restLicenseCopy);
                    continue;
                }
                // The activation copy is also built from the existing license. Only Count is
                // replaced, set to the positive delta.
                var asLicenseCopy = new LicenseData(matchingExistingLicense) { Count = delta };
                asLicensesToActivate.Add(asLicenseCopy);
            }
            // Activation runs before return. Each call happens only when its list is non-empty,
            // and both results are merged into the same Result.
            if (!asLicensesToActivate.IsNullOrEmpty())
            {
                var activationResult = Programming.Instance.ActivateLicensesOnContainer(this, asLicensesToActivate, licenseParameters);
                result.AddResult(activationResult);
            }
            if (!restLicensesToReturn.IsNullOrEmpty())
            {
                var deactivationResult = Programming.Instance.ReturnLicensesFromContainer(this, restLicensesToReturn, licenseParameters);
                result.AddResult(deactivationResult);
            }

            return result;
        }
        /// <summary>
        /// Passing Unknown, which is the default, derives the type. A box with BoxKeyId 0 becomes
        /// SoftwareLicenseContainer unless Source is Online, and every other box becomes Stick. Any
        /// other argument is stored as given.
        /// </summary>
        internal void SetContainerType(LicenseContainerType containerType = LicenseContainerType.Unknown)
        {
            if (containerType == LicenseContainerType.Unknown)
            {
                this.Type = LicenseContainerType.Stick;
                // This dereferences _cmBox, so it needs a box-backed container.
                if(this._cmBox.BoxKeyId == 0 && this.Source != LicenseContainerSource.Online) this.Type = LicenseContainerType.SoftwareLicenseContainer;
            }
            else
            {
                this.Type = containerType;
            }
        }
        private void SetSoftwareLicenseFirmCode()
        {
            // The firm code is fetched once during construction through Programming and then held
            // in the property.
            this.SoftwareLicenseFirmCode = Programming.Instance.GetContainerCmActLicenseFirmCode(this);
        }
        private void AddBoxNameToContainerName()
        {
            var boxName = Programming.Instance.GetContainerName(this);
            // A non-empty box name is appended with a trailing space. For example "3-1234" becomes
            // "3-1234 (Name) ".
            if (!string.IsNullOrEmpty(boxName)) this.Name = string.Format("{0} ({1}) ", this.Name, boxName);
        }
        /// <summary>
        /// The method reads the whole file and returns the text of the first line starting with
        /// "[Context", taken from index 9 up to the last space. For "[Context ABC DEF]" this gives
        /// "ABC".
        /// </summary>
        private string LoadSerialNumberFromFile(FileInfo fileInfo)
        {
            using (var sr = fileInfo.OpenText())
            {
                var fileContent      = sr.ReadToEnd();
                // Lines are split on '\n' only.
                var fileContentLines = fileContent.Split('\n');
                foreach (var fileContentLine in fileContentLines)
                {
                    if (!fileContentLine.StartsWith("[Context")) continue;
                    // Index 9 is the length of "[Context ", which includes the space. The length
                    // argument runs to the last space in the line.
                    var serialNumber = fileContentLine.Substring(9, fileContentLine.LastIndexOf(' ') - 9);
                    return serialNumber;
                }
            }
            // This is reached when no line starts with "[Context". SerialNumber then returns null
            // for this file container.
            return null;
        }
    }
}
