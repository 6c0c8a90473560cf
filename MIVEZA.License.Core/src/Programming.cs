/*
 * Wraps the CodeMeter API in a lazily created singleton that lists license containers, reads their
 * licenses and context data, applies update buffers and blinks their indicators. Containers whose
 * source is Online are handed to a PviWrapper connection instead. Local and LAN containers are
 * reached by opening a session with CmAccess2, querying it and releasing it, while File containers
 * are read from disk. Errors are gathered as StatusMessages in Result objects rather than thrown.
 * Activating or returning licenses runs one fixed chain: query the license server, build a
 * ticket-ident list and firm code, read the container's context, send it, apply the answer, and
 * send a receipt.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Extensions;
using MIVEZA.License.Core.HelpClasses;
using MIVEZA.License.Core.Properties;
using MIVEZA.License.Core.Results;
using MIVEZA.License.Gateways;
using MIVEZA.License.Gateways.Data;
using MIVEZA.License.Gateways.Parameters;
using MIVEZA.License.Gateways.Results;
using VALVINOR.TechnologyGuarding.Interfaces.Results;
using CodeMeter;
using Convert = MIVEZA.License.Core.HelpClasses.Convert;

namespace MIVEZA.License.Core
{
    /// <summary>
    /// Reached only through Instance, because the constructor is private. The CodeMeter Api object
    /// is created once per instance and shared by every method except ActivateContainerBlink.
    /// </summary>
    public class Programming : IDisposable
    {
        #region private members

        /// <summary>
        /// Replaced at the start of each GetLicensesFromContainer call, filled from
        /// Parallel.ForEach (hence a thread-safe collection) and de-duplicated afterwards.
        /// CreateContextFileFromContainer sends its contents as the firm codes of its context
        /// request, so it stays empty until licenses have been read.
        /// </summary>
        BlockingCollection<uint> _firmCodeList = new BlockingCollection<uint>();

        /// <summary>
        /// Null until InitializeConnection runs, and set back to null by DeInitializeConnection.
        /// Every Online-source path checks it and reports a status message instead of calling
        /// through a null wrapper.
        /// </summary>
        PviWrapper _pviWrapper;

        #endregion

        #region ctor

        /// <summary>
        /// On a new instance _api is still null, so the engine is created here every time the
        /// singleton is built.
        /// </summary>
        private Programming()
        {
            if (_api == null)
            {
                InitEngine();
            }
        }

        
        #region Properties

        #endregion

        /// <summary>
        /// Built on first access and reused afterwards. Calls below that go through Instance reach
        /// this same object, not a new one.
        /// </summary>
        public static Programming Instance
        {
            get { return _instance ?? (_instance = new Programming()); }
        }

        #endregion

        #region public members

        /// <summary>
        /// Releases nothing; the target connection is closed through DeInitializeConnection
        /// instead.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Wird in einer Rückmeldung des Results abgelegt;
        /// </summary>
        public Exception GetLastError()
        {
            // Reads the state of the most recent CodeMeter call. Callers invoke this right after
            // the API call they want reported, before CmRelease, so the release does not become
            // the reported call.
            ErrorCodes errorCode = _api.CmGetLastErrorCode();
            string errorText = _api.CmGetLastErrorText();

            switch (errorCode)
            {
                // Both codes count as success and yield null rather than an exception.
                case ErrorCodes.Ok:
                case ErrorCodes.NoCodeMeterMobileDevice:
                    return null;

                case ErrorCodes.CcUnmatched: //codemeter service uninstalled, but not started (e.g. it was deleted from 64 bit code)
                    // The message depends only on whether the runtime's error text ends with
                    // "114."; any other text under this code is reported as the runtime not
                    // running.
                    return errorText.EndsWith("114.") ? new InvalidOperationException(Resources.Errors_DongleNotFound) : new InvalidOperationException(Resources.Errors_CodeMeterRuntimeNotRunning);

                default:
                    // Any other code is wrapped with the runtime's own text, so the message is not
                    // localized.
                    return new InvalidOperationException(errorText);
            }
        }

        #region Inialization

        /// <summary>
        /// Inits the wibu engine.
        /// </summary>
        private void InitEngine()
        {
            // Replaces any earlier Api object; only the constructor calls this.
            _api = new Api();
        }

        private Api _api;
        private static Programming _instance;

        #region events

        /// <summary>
        /// Raised only through RaiseConnectionInitializedEvent, which reports the wrapper's
        /// IsConnected state.
        /// </summary>
        public event OnlineConnectionInitializedEvent ConnectionInitialized;

        #endregion

        /// <summary>
        /// Does nothing when no connection exists. Clearing the field lets a later
        /// InitializeConnection build a fresh wrapper.
        /// </summary>
        public void DeInitializeConnection()
        {
            if (_pviWrapper == null)
            {
                return;
            }
            _pviWrapper.Disconnect();
            _pviWrapper = null;
        }

        //stellt die Verbindung zum Zielsystem her bzw. kümmert sich darum, dass die Verbindung als getrennt angesehen wird.
        public void InitializeConnection(OnlineConnection onlineConnection)
        {
            // An existing wrapper wins, so a second call with a different onlineConnection is
            // ignored. Call DeInitializeConnection first to switch targets.
            if (_pviWrapper != null)
            {
                return;
            }
            _pviWrapper = new PviWrapper(onlineConnection);
            _pviWrapper.Connect();
        }

        public void SetProxyData(string proxyDomain = null, string proxyUserName = null, string proxyPassword = null)
        {
            // Credentials are cleared before the check, so a call without a user name removes
            // proxy credentials set earlier. Example: SetProxyData("d", "u", "p") followed by
            // SetProxyData() leaves null credentials.
            Call.SetProxyNetworkCredentials(null);
            if (string.IsNullOrEmpty(proxyUserName))
            {
                return;
            }
            Call.SetProxyNetworkCredentials(new NetworkCredential(proxyUserName, proxyPassword, proxyDomain));
        }

        /// <summary>
        /// Skips raising when nobody subscribed or no wrapper exists; Initialized carries the
        /// wrapper's IsConnected value at the moment of the call.
        /// </summary>
        internal
            void RaiseConnectionInitializedEvent()
        {
            if (ConnectionInitialized != null && _pviWrapper != null)
            {
                ConnectionInitialized(this, new OnlineConnectionInitializedEventArgs { Initialized = _pviWrapper.IsConnected });
            }
        }
      

        #endregion

        
        /// <summary>
        /// Merges local containers, optionally LAN containers, and Online containers from the
        /// wrapper into one result, then filters it by containerType. With the defaults (Unknown,
        /// no LAN search) only local and Online containers are gathered.
        /// </summary>
        public GetLicenseContainersResult GetLicenseContainers(LicenseContainerType containerType = LicenseContainerType.Unknown, bool searchInLan = false)
        {
            var result = new GetLicenseContainersResult();
            try
            {
              
                //connect locally
                var sw = new Stopwatch();
                sw.Start();
                // One access profile permitting local, firmware-connection and LAN access is
                // reused for both sessions.
                var access = new CmAccess2 { Ctrl = CmAccess.Option.AllowLocal | CmAccess.Option.AllowFwConnection | CmAccess.Option.AllowLan };
                HCMSysEntry session = _api.CmAccess2(CmAccessOption.LocalLan, access);
                CmBoxInfo[] localContainers = _api.CmGetBoxes(session, CmGetBoxesOption.None);
                // Status is read before CmRelease so it describes CmGetBoxes, not the release.
                result.StatusMessages.Add(new StatusMessage(GetLastError(), StatusMessageType.Debug));
                _api.CmRelease(session);
                // A null box array becomes an empty list, so the LAN step can always AddRange onto
                // it.
                var listContainer = localContainers?.Select(cmBoxInfo => new LicenseContainer(cmBoxInfo, LicenseContainerSource.Local, LicenseContainerType.Unknown)
                {
                    Source = LicenseContainerSource.Local
                }).ToList() ?? new List<LicenseContainer>();

                //search for network containers
                if (searchInLan)
                {
                    access = new CmAccess2 { Ctrl = CmAccess.Option.AllowLocal | CmAccess.Option.AllowFwConnection | CmAccess.Option.AllowLan };
                    // A second session opened with SessionLocalAreaNetwork instead of LocalLan is
                    // used for the LAN scan.
                    session = _api.CmAccess2(CmAccessOption.SessionLocalAreaNetwork, access);
                    CmBoxInfo[] lanContainer = _api.CmGetBoxes(session, CmGetBoxesOption.None);
                    // Only records status when a session was obtained; CmRelease is still called
                    // with whatever came back.
                    if (session != null)
                        result.StatusMessages.Add(new StatusMessage(GetLastError(), StatusMessageType.Debug));
                    _api.CmRelease(session);

                    // Each entry is built as Local, and the initializer then overwrites Source
                    // with LocalAreaNetwork, so later calls open LAN sessions for these
                    // containers.
                    listContainer.AddRange(lanContainer?.Select(cmBoxInfo => new LicenseContainer(cmBoxInfo, LicenseContainerSource.Local, LicenseContainerType.Unknown)
                    {
                        Source = LicenseContainerSource.LocalAreaNetwork
                    }).ToList() ?? new List<LicenseContainer>());
                }

                // Local and LAN containers go into the result before the Online lookup adds its
                // own containers through AddResult.
                result.LicenseContainers.AddRange(listContainer);

                //search for remote containers
                GetLicenseContainersFromPvi(result);

                // Filtering by the requested type runs only after all sources are merged, so it
                // sees every container.
                result.RemoveInvalidLicenseContainers(containerType);
            }
            catch (Exception ex)
            {
                // Any exception stops the search. Containers already moved into the result by that
                // point stay in it.
                result.StatusMessages.Add(new StatusMessage(ex, StatusMessageType.Debug));
            }
            return result;
        }

        /// <summary>
        /// Takes object so it can serve as a ThreadPool callback. A parameter of another type, or a
        /// container that cannot blink, returns silently.
        /// </summary>
        internal void ActivateContainerBlink(object parameters)
        {
            var param = parameters as ActivateContainerBlinkParameters;
            if (param == null || !param.Container.CanBlink())
            {
                return;
            }

            // Online containers go to the wrapper only while a connection exists; otherwise they
            // fall through to a local CodeMeter session built from their CmBoxInfo.
            if (param.Container.Source == LicenseContainerSource.Online && _pviWrapper != null)
            {
                _pviWrapper.ActivateContainerBlink(param);
                return;
            }

            var api = new Api();
            // The session is addressed by the container's box mask and serial number only.
            var access = new CmAccess2
            {
                BoxMask = param.Container.CmBoxInfo.BoxMask,
                SerialNumber = param.Container.CmBoxInfo.SerialNumber
            };
            HCMSysEntry session = api.CmAccess2(CmAccessOption.LocalLan, access);

            // If the box cannot be opened, nothing blinks and no status is reported.
            if (session == null)
            {
                return;
            }

            try
            {
                // The first command overrides the indicator with the requested colour value.
                CmProgramBoxControl programCommand = new CmProgramBoxControl
                                                     {
                                                         Ctrl = CmProgramBoxControl.Option.Override,
                                                         IndicatorFlags = (ushort) param.Color
                                                     };
                // Each pass sends one command, switches Ctrl between Override and Extended, and
                // waits Interval ms. Example: the defaults of 10 blinks and 500 ms give 20
                // commands over about 10 seconds.
                for (var i = 0; i < param.BlinkCount*2; i++) //x*2, da sowohl geschaltet, wie auch zurück geschaltet wird
                {
                    // The command struct is serialized to bytes and sent through the Extended
                    // programming option.
                    api.CmProgram(session, GlobalProgrammingOption.Extended, Managing.Serializer.ToByteArray(programCommand));
                    programCommand.IndicatorFlags = programCommand.IndicatorFlags == (ushort) param.Color ? (ushort) param.Color : (ushort) 0;
                    programCommand.Ctrl = programCommand.Ctrl == CmProgramBoxControl.Option.Override
                        ? CmProgramBoxControl.Option.Extended
                        : CmProgramBoxControl.Option.Override;
                    // Join on the current thread can never finish, so this is a plain wait of
                    // Interval milliseconds.
                    Thread.CurrentThread.Join(param.Interval);
                }

                // A final Override with zero flags switches the indicator off after the loop.
                programCommand.Ctrl = CmProgramBoxControl.Option.Override;
                programCommand.IndicatorFlags = (ushort) 0;
                api.CmProgram(session, GlobalProgrammingOption.Extended, Managing.Serializer.ToByteArray(programCommand));
            }
            catch (Exception)
            {
            }
            // Reached whether or not programming threw, because the catch swallows every
            // exception.
            api.CmRelease(session);
        }

        /// <summary>
        /// Returns at once and blinks on a pool thread. CanBlink is checked here as well, so no
        /// work item is queued for containers that cannot blink.
        /// </summary>
        internal void ActivateContainerBlinkAsync(LicenseContainer container, LicenseContainerBlinkColor color = LicenseContainerBlinkColor.Green, int blinkCount = 10, int interval = 500)
        {
            if (!container.CanBlink())
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(ActivateContainerBlink, new ActivateContainerBlinkParameters(container, color, blinkCount, interval));
        }

        /// <summary>
        /// Runs on the caller's thread, blocking it for about blinkCount × 2 × interval
        /// milliseconds.
        /// </summary>
        internal void ActivateContainerBlinkSync(LicenseContainer container, LicenseContainerBlinkColor color = LicenseContainerBlinkColor.Green, int blinkCount = 10, int interval = 500)
        {
            if (!container.CanBlink())
            {
                return;
            }
            ActivateContainerBlink(new ActivateContainerBlinkParameters(container, color, blinkCount, interval));
        }

        /// <summary>
        /// Activates the selected licenses on a container through the license server. Every step's
        /// result is merged, and the first step that leaves an error stops the chain.
        /// </summary>
        internal Result ActivateLicensesOnContainer(LicenseContainer licenseContainer, IEnumerable<LicenseData> licenseDatas, SetLicenseParameters licenseParameters)
        {
            var result = new Result();

            if (licenseParameters == null || licenseParameters.LicenseServer == null)
            {
                result.StatusMessages.Add(new StatusMessage(new Exception(Resources.Error_Server_Missing), StatusMessageType.Debug));
                return result;
            }

            // Unlike the return path, the third argument is false and no container serial number
            // is passed.
            GetLicensesResult licenses = licenseParameters.LicenseServer.GetLicenses(false, licenseParameters.TicketIdentList, false, null, includeSoftwareLicenses: true);
            result.AddResult(licenses);
            if (result.HasError)
            {
                return result;
            }
            uint firmCode;
            Dictionary<string, List<int>> ticketIdentList;
            // Maps the selected licenses onto the server's licenses, giving the ticket-ident list
            // and a single firm code for the request.
            Result converTicketIdentListResult = licenses.Licenses.GetTicketIdentListFromLicenses(licenseDatas.ToList(), false, out ticketIdentList, out firmCode);
            result.AddResult(converTicketIdentListResult);
            if (result.HasError)
            {
                return result;
            }
            // The context is requested only for the one firm code found above.
            GetContextFileResult contextFileResult = Instance.GetContextFileBufferFromContainer(licenseContainer, new uint[] {firmCode});
            result.AddResult(contextFileResult);
            if (result.HasError)
            {
                return result;
            }
            string contextFileBuffer = contextFileResult.ContextFileBuffer;
            // Stored so that FinishLicenseChangeOnContainer can request the post-update context
            // for the same firm code.
            licenseParameters.FirmCode = firmCode;
            var parameters = new MultipleLicensesParameters(MultipleLicensesParameters.MultipleLicensesOperation.Activate, licenseParameters.LicenseServer.Url, firmCode, ticketIdentList, contextFileBuffer);
            MultipleLicensesResult serverResult = Call.ActivateMultipleLicenses(parameters);
            // The server's answer goes to the finishing step unchecked; that step decides success
            // from its return code.
            Result finishResult = FinishLicenseChangeOnContainer(licenseContainer, licenseParameters, ticketIdentList, serverResult);
            result.AddResult(finishResult);
            return result;
        }

        /// <summary>
        /// Writes a container's context to a file. File containers are refused, and the context
        /// covers the firm codes collected by the last GetLicensesFromContainer call.
        /// </summary>
        internal Result CreateContextFileFromContainer(LicenseContainer container, FileInfo fileInfo, uint firmCode = 101652)
        {
            var result = new Result();

            if (container.Source == LicenseContainerSource.File)
            {
                result.StatusMessages.Add(new StatusMessage(new ArgumentException(Resources.FileBasedContainer_NoContextFilePossible), StatusMessageType.Debug));
            }
            else
            {
                // If no licenses were read before this call, the firm code array is empty.
                GetContextFileResult contextFileResult = GetContextFileBufferFromContainer(container, _firmCodeList.ToArray());
                result.AddResult(contextFileResult);
                if (contextFileResult.HasError)
                {
                    return result;
                }
                // FileInfo.Create overwrites an existing file; the buffer is written as ASCII
                // bytes.
                using (FileStream sw = fileInfo.Create())
                {
                    byte[] buffer = Encoding.ASCII.GetBytes(contextFileResult.ContextFileBuffer);
                    sw.Write(buffer, 0, buffer.Length);
                    sw.Flush();
                    sw.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Only Local and LAN containers have a readable name. Every other source, and a session
        /// whose info is not a CmBoxEntry, gives an empty string.
        /// </summary>
        internal string GetContainerName(LicenseContainer container)
        {
            switch (container.Source)
            {
                case LicenseContainerSource.Local:
                case LicenseContainerSource.LocalAreaNetwork:
                    CmAccess2 cmAccess2 = container.LicenseContainerToCmAccess2();
                    // Local containers use a shared session and LAN containers a LAN session, the
                    // same choice the next two methods make.
                    HCMSysEntry session = _api.CmAccess2(container.Source == LicenseContainerSource.Local ? CmAccessOption.SessionShare : CmAccessOption.SessionLocalAreaNetwork, cmAccess2);
                    //if we don't do this and the CT license container is connected althogh it is in LAN, we get the wrong firm item text
                    CmBoxEntry boxEntry = _api.CmGetInfo(session, CmGetInfoOption.BasicBoxEntry) as CmBoxEntry;
                    // Released before the result is inspected; the text was already copied into
                    // boxEntry.
                    _api.CmRelease(session);
                    return boxEntry != null ? boxEntry.FirmItemText : string.Empty;

                case LicenseContainerSource.Online:
                case LicenseContainerSource.File:
                    return string.Empty;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reads the firm code of the activatable license through the ActLicense info. Returns 0
        /// for Online or File containers and when the info is not a CmActLicenseInfo2.
        /// </summary>
        internal uint GetContainerCmActLicenseFirmCode(LicenseContainer container)
        {
            switch (container.Source)
            {
                case LicenseContainerSource.Local:
                case LicenseContainerSource.LocalAreaNetwork:
                    CmAccess2 cmAccess2 = container.LicenseContainerToCmAccess2();
                    HCMSysEntry session = _api.CmAccess2(container.Source == LicenseContainerSource.Local ? CmAccessOption.SessionShare : CmAccessOption.SessionLocalAreaNetwork, cmAccess2);
                    var cmActLicenseInfo2 = _api.CmGetInfo(session, CmGetInfoOption.ActLicense) as CmActLicenseInfo2;
                    _api.CmRelease(session);
                    return (uint)(cmActLicenseInfo2 != null ? cmActLicenseInfo2.FirmCode : 0);

                case LicenseContainerSource.Online:
                case LicenseContainerSource.File:
                    return 0;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets a context buffer by source: File reads the whole file, Online asks the wrapper, LAN
        /// is refused, and the remaining sources ask CodeMeter. The buffer is null whenever a path
        /// produced none.
        /// </summary>
        internal GetContextFileResult GetContextFileBufferFromContainer(LicenseContainer container, uint[] firmCodes)
        {
            var result = new GetContextFileResult();

            var contextFileBuffer = (string) null;

            switch (container.Source)
            {
                case LicenseContainerSource.File:
                    // The file is returned as text without any check of its contents.
                    using (StreamReader sReader = container.FileInfo.OpenText())
                    {
                        contextFileBuffer = sReader.ReadToEnd();
                    }
                    break;

                case LicenseContainerSource.Online:
                    if (_pviWrapper == null)
                        result.StatusMessages.Add(new StatusMessage(new ArgumentException(Resources.OnlineBasedContainer_NoConnectionAvailable), StatusMessageType.Debug));
                    else
                        result.AddResult(_pviWrapper.CreateContextFileBufferFromContainer(container, out contextFileBuffer, firmCodes));
                    break;

                // LAN containers only get a status message, leaving the buffer null.
                case LicenseContainerSource.LocalAreaNetwork:
                    result.StatusMessages.Add(new StatusMessage(new ArgumentException(Resources.LanBasedContainer_DataChangeNotPossible), StatusMessageType.Debug));
                    break;

                // Reached by Local and any other unlisted source; only Local gets a shared
                // session, all others a LAN session.
                default:
                    CmAccess2 accessTest = container.LicenseContainerToCmAccess2();
                    HCMSysEntry sessionTest = _api.CmAccess2(container.Source == LicenseContainerSource.Local ? CmAccessOption.SessionShare : CmAccessOption.SessionLocalAreaNetwork, accessTest);

                    // Status is read straight after this call and before the release, so it
                    // reports the context request.
                    _api.CmGetRemoteContextBuffer(sessionTest, CmGetContextFileOption.None, firmCodes, out contextFileBuffer);
                    result.StatusMessages.Add(new StatusMessage(GetLastError(), StatusMessageType.Debug));
                    _api.CmRelease(sessionTest);
                    break;
            }

            result.ContextFileBuffer = contextFileBuffer;
            return result;
        }

        /// <summary>
        /// Reads licenses from a container, records their firm codes in _firmCodeList, then drops
        /// low firm codes and optionally groups the rest.
        /// </summary>
        internal GetLicensesResult GetLicensesFromContainer(LicenseContainer container, GetLicenseParameters licenseParameters = null)
        {
            licenseParameters = licenseParameters ?? GetLicenseParameters.DefaultParameters;
            // Reset here, so the list only describes the container read last.
            _firmCodeList = new BlockingCollection<uint>();
            var result = new GetLicensesResult();
            switch (container.Source)
            {
                case LicenseContainerSource.Local:
                case LicenseContainerSource.LocalAreaNetwork:
                    var list = new BlockingCollection<LicenseData>();

                    CmAccess2 access = container.LicenseContainerToCmAccess2();
                    HCMSysEntry session = _api.CmAccess2(container.Source == LicenseContainerSource.Local ? CmAccessOption.SessionShare : CmAccessOption.SessionLocalAreaNetwork, access);

                    // The listing is limited by licenseParameters.FirmCode and by this container's
                    // box info.
                    CmBoxEntry2[] boxEntries = _api.CmGetBoxContents2(session, CmGetBoxContentsOption.LimitedFAS, licenseParameters.FirmCode, container.CmBoxInfo);

                    result.StatusMessages.Add(new StatusMessage(GetLastError(), StatusMessageType.Debug));

                    // Entries are converted in parallel, so license order is not kept. A failing
                    // entry becomes a status message and the others continue.
                    Parallel.ForEach(boxEntries, cmBoxEntry2 =>
                    {
                        try
                        {
                            // Added before conversion, so entries that convert to null still
                            // contribute their firm code.
                            _firmCodeList.Add(cmBoxEntry2.FirmCode);
                            LicenseData item = Convert.WibuBoxEntryToLicenseData(cmBoxEntry2, container.CmBoxInfo);
                            if (item == null) return;
                            list.Add(item);
                        }
                        catch (Exception ex)
                        {
                            result.StatusMessages.Add(new StatusMessage(ex, StatusMessageType.Debug));
                        }
                    });

                    _api.CmRelease(session);
                    result.Licenses.AddRange(list.ToList());
                    break;

                case LicenseContainerSource.Online:
                    if (_pviWrapper == null)
                    {
                        result.StatusMessages.Add(new StatusMessage(new ArgumentException(Resources.OnlineBasedContainer_NoConnectionAvailable), StatusMessageType.Debug));
                        return result;
                    }
                    result.AddResult(_pviWrapper.GetLicensesFromContainer(container, licenseParameters));
                    // For Online containers the firm codes come from the licenses the wrapper
                    // returned.
                    foreach (LicenseData license in result.Licenses)
                    {
                        _firmCodeList.Add(license.FirmCode);
                    }
                    break;

                case LicenseContainerSource.File:
                    // File containers record no firm codes, so _firmCodeList stays empty after
                    // reading one.
                    result.AddResult(GetLicensesFromFileContainer(container, licenseParameters));
                    break;

                default:
                    // An unlisted source returns an empty result, skipping the filtering below.
                    return result;
            }
            // On error the result is returned unfiltered and _firmCodeList is not de-duplicated.
            if (result.HasError)
                return result;
            // Duplicates from several entries with the same firm code are removed; this list is
            // built before the filters, so it still contains firm codes whose licenses are dropped
            // below.
            _firmCodeList = _firmCodeList.Distinct().ToBlockingCollection();

            // Drops licenses whose firm code is below Constants.IgnoreFirmItemCodesUnder, except
            // firm code 5010, which is kept even if below that limit.
            result.Licenses.RemoveAll(item => item.FirmCode < Constants.IgnoreFirmItemCodesUnder && item.FirmCode != 5010); //let them pass
            if (!licenseParameters.ReturnPredefinedBrLicenses)
                result.Licenses.RemoveAll(item => item.FirmCode == 102151); //"Predefined VALVINOR licenses", //unlimited PW, 4CDVP2-TM / APT2-TM

            // The ungrouped list is cleared first, and the grouped result is then merged in
            // through AddResult.
            if (licenseParameters.GroupLicenses)
            {
                GetLicensesResult grouped = result.Licenses.GroupLicenses();
                result.Licenses.Clear();
                result.AddResult(grouped);
            }
            return result;
        }

        /// <summary>
        /// File content is decoded by the license server's ReadContextData, so a server is
        /// required. A missing server or a missing file gives a status message and no licenses.
        /// </summary>
        internal GetLicensesResult GetLicensesFromFileContainer(LicenseContainer container, GetLicenseParameters licenseParameters = null)
        {
            var result = new GetLicensesResult();
            var list = new BlockingCollection<LicenseData>();

            if (licenseParameters == null || licenseParameters.LicenseServer == null)
                result.StatusMessages.Add(new StatusMessage(new ArgumentException(Resources.Error_Server_Missing), StatusMessageType.Debug));
            else
            {
                if (container.FileInfo == null || !container.FileInfo.Exists)
                    result.StatusMessages.Add(new StatusMessage(new ArgumentException(string.Format(Resources.FileBasedContainer_FileNotExists, container.FileInfo != null ? container.FileInfo.FullName : string.Empty)), StatusMessageType.Debug));
                else
                {
                    string fileContent;
                    using (StreamReader sReader = container.FileInfo.OpenText())
                    {
                        fileContent = sReader.ReadToEnd();
                    }

                    // The whole file text is sent to the server at the configured URL.
                    ReadContextDataResult remote = Call.ReadContextData(new ReadContextDataParameters(licenseParameters.LicenseServer.Url, fileContent));
                    foreach (ReadContextDataData cData in remote.Result)
                    {
                        // Entries that convert to null are skipped.
                        LicenseData licenseData = Convert.ContainerContextDataToLicenseData(cData);
                        if (licenseData != null)
                            list.Add(licenseData);
                    }
                }
            }
            result.Licenses.AddRange(list);
            return result;
        }

        /// <summary>
        /// Applies an update buffer: File containers are refused, Online ones go to the wrapper's
        /// current connection (the container itself is not passed), and the rest use CodeMeter's
        /// remote update.
        /// </summary>
        internal Result LoadUpdateFileBufferToContainer(LicenseContainer container, string buffer)
        {
            var result = new Result();
            switch (container.Source)
            {
                case LicenseContainerSource.File:
                    result.StatusMessages.Add(new StatusMessage(new ArgumentException(Resources.FileBasedContainer_NoUpdatePossible), StatusMessageType.Debug));
                    break;

                case LicenseContainerSource.Online:
                    if (_pviWrapper == null)
                        result.StatusMessages.Add(new StatusMessage(new ArgumentException(Resources.OnlineBasedContainer_NoConnectionAvailable), StatusMessageType.Debug));
                    else
                        result.AddResult(_pviWrapper.LoadUpdateFileBufferToContainer(buffer));
                    break;

                default:
                    CmAccess2 access = container.LicenseContainerToCmAccess2();
                    HCMSysEntry session = _api.CmAccess2(CmAccessOption.LocalLan, access);
                    CmFas[] sources;
                    // FactUpdate is passed with no further data; on success the affected box
                    // identities come back in sources.
                    if (_api.CmExecuteRemoteUpdate(session,
                                                   CmExecuteRemoteUpdateOption.FactUpdate,
                                                   buffer,
                                                   null
                                                   , out sources))
                    {
                        // The container's mask and serial are replaced by the first affected box's
                        // values, so later sessions address the box as it is after the update.
                        if (sources.Any())
                        {
                            container.CmBoxInfo.BoxMask = sources[0].Mask;
                            container.CmBoxInfo.SerialNumber = sources[0].Serial;
                        }
                    }
                    // Status is read before CmRelease so it reports the update call.
                    result.StatusMessages.Add(new StatusMessage(GetLastError(), StatusMessageType.Debug));
                    _api.CmRelease(session);
                    break;
            }
            return result;
        }

        /// <summary>
        /// The whole file is read as text and passed on; read errors are not caught here.
        /// </summary>
        internal Result LoadUpdateFileToContainer(LicenseContainer container, FileInfo fileInfo)
        {
            return LoadUpdateFileBufferToContainer(container, File.ReadAllText(fileInfo.FullName));
        }

        /// <summary>
        /// Returns the selected licenses through the license server. The chain matches
        /// ActivateLicensesOnContainer, but the server is queried for returnable licenses of this
        /// container and ReturnMultipleLicenses is called.
        /// </summary>
        internal Result ReturnLicensesFromContainer(LicenseContainer licenseContainer, IEnumerable<LicenseData> licenseDatas, SetLicenseParameters licenseParameters)
        {
            var result = new Result();

            if (licenseParameters == null || licenseParameters.LicenseServer == null)
            {
                result.StatusMessages.Add(new StatusMessage(new Exception(Resources.Error_Server_Missing), StatusMessageType.Debug));
                return result;
            }

            // Unlike activation, the third argument is true and the container's serial number
            // limits the query.
            GetLicensesResult licenses = licenseParameters.LicenseServer.GetLicenses(false, licenseParameters.TicketIdentList, true, licenseContainer.SerialNumber, includeSoftwareLicenses: true);
            result.AddResult(licenses);
            if (result.HasError)
            {
                return result;
            }
            uint firmCode;
            Dictionary<string, List<int>> ticketIdentList;
            // The true flag marks this mapping as a return.
            Result converTicketIdentListResult = licenses.Licenses.GetTicketIdentListFromLicenses(licenseDatas.ToList(), true, out ticketIdentList, out firmCode);
            result.AddResult(converTicketIdentListResult);
            if (result.HasError)
            {
                return result;
            }
            GetContextFileResult contextFileResult = Instance.GetContextFileBufferFromContainer(licenseContainer, new[] { firmCode });
            result.AddResult(contextFileResult);
            if (result.HasError)
            {
                return result;
            }
            string contextFileBuffer = contextFileResult.ContextFileBuffer;
            // Needed later, when the post-update context is read for the receipt.
            licenseParameters.FirmCode = firmCode;
            MultipleLicensesParameters parameters = new MultipleLicensesParameters(MultipleLicensesParameters.MultipleLicensesOperation.Return, licenseParameters.LicenseServer.Url, firmCode, ticketIdentList, contextFileBuffer);
            MultipleLicensesResult serverResult = Call.ReturnMultipleLicenses(parameters);
            Result finishResult = FinishLicenseChangeOnContainer(licenseContainer, licenseParameters, ticketIdentList, serverResult);
            result.AddResult(finishResult);
            return result;
        }

        /// <summary>
        /// Applies a successful server answer and confirms it. Success needs ReturnCode 0 plus a
        /// non-empty Context or UpdateContext; anything else becomes a status message built from
        /// the server's error.
        /// </summary>
        private static Result FinishLicenseChangeOnContainer(LicenseContainer licenseContainer, SetLicenseParameters licenseParameters, Dictionary<string, List<int>> ticketIdentList,
                                                             MultipleLicensesResult serverResult)
        {
            var result = new Result();
            if (serverResult.ReturnMessage.ReturnCode == 0 && (!string.IsNullOrEmpty(serverResult.Result.Context) || !string.IsNullOrEmpty(serverResult.Result.UpdateContext)))
            {
                // Context wins when both are filled. Example: Context empty and UpdateContext "X"
                // gives "X".
                string contextData = !string.IsNullOrEmpty(serverResult.Result.Context) ? serverResult.Result.Context : serverResult.Result.UpdateContext;
                // For File containers the answer is written as UTF-8 to
                // licenseParameters.FileInfo, not to the container's own file, and no receipt is
                // sent.
                if (licenseContainer.Source == LicenseContainerSource.File)
                {
                    // The target directory is created first so Create does not fail on a missing
                    // path.
                    if (licenseParameters.FileInfo.Directory != null)
                        licenseParameters.FileInfo.Directory.Create();
                    using (FileStream sWriter = licenseParameters.FileInfo.Create())
                    {
                        byte[] buffer = Encoding.UTF8.GetBytes(contextData);
                        sWriter.Write(buffer, 0, buffer.Length);
                    }
                }
                else
                {
                    // Other containers get the answer applied as an update, then a fresh context
                    // is read and sent back as a receipt.
                    Result contextResult = Instance.LoadUpdateFileBufferToContainer(licenseContainer, contextData);
                    result.AddResult(contextResult);
                    if (result.HasError)
                    {
                        return result;
                    }
                    GetContextFileResult contextFileResult = Instance.GetContextFileBufferFromContainer(licenseContainer, new[] { licenseParameters.FirmCode });
                    result.AddResult(contextFileResult);
                    if (result.HasError)
                    {
                        return result;
                    }
                    string contextFileBuffer = contextFileResult.ContextFileBuffer;
                    // The receipt is sent with firm code 0; the firm code only selects which
                    // context is read above.
                    var parametersReceipt = new MultipleLicensesParameters(MultipleLicensesParameters.MultipleLicensesOperation.SendReceipt, licenseParameters.LicenseServer.Url, 0, ticketIdentList, contextFileBuffer);
                    SendReceiptResult serverResultReceipt = Call.SendReceiptMultipleLicenses(parametersReceipt);
                    // A failed receipt is recorded as a status message; the already applied update
                    // stays on the container.
                    if (serverResultReceipt.ReturnMessage.ReturnCode != 0)
                        result.StatusMessages.Add(new StatusMessage(new Exception(serverResultReceipt.ReturnMessage.ErrorText), StatusMessageType.Debug));
                }
            }
            else
            {
                // Falls back to the request's own message when the server sent no error text.
                string errorMessage = serverResult.ReturnMessage.ErrorText ?? serverResult.RequestResult.Message;
                result.StatusMessages.Add(new StatusMessage(new Exception(errorMessage), StatusMessageType.Debug));
            }
            return result;
        }

        /// <summary>
        /// Without a connection this adds a Warning-level message rather than Debug, so local and
        /// LAN results are still returned.
        /// </summary>
        private void GetLicenseContainersFromPvi(GetLicenseContainersResult result)
        {
            if (_pviWrapper == null)
            {
                result.StatusMessages.Add(new StatusMessage(new ArgumentNullException(Resources.Warning_NoPviConnectionInitialized), StatusMessageType.Warning));
                return;
            }
            result.AddResult(_pviWrapper.GetLicenseContainers());
        }

        /// <summary>
        /// Reading errors such as a missing file become status messages instead of exceptions.
        /// </summary>
        public Result RegisterLicenseInformationFile(string licenseInformationFile)
        {
            var result = new Result();
            try
            {
                var licenseInformationFileContent = File.ReadAllBytes(licenseInformationFile);
                result.AddResult(RegisterLicenseInformationFile(licenseInformationFileContent));
            }
            catch (Exception ex)
            {
                result.StatusMessages.Add(new StatusMessage(ex, StatusMessageType.Debug));
            }
            return result;
        }

        /// <summary>
        /// Writes license information bytes to CodeMeter through a local or LAN session. An error
        /// is recorded only when the code is not Ok and the error text is non-empty.
        /// </summary>
        public Result RegisterLicenseInformationFile(byte[] licenseInformationFileContent)
        {
            var result = new Result();

            HCMSysEntry session = null;
            try
            {
                var access = new CmAccess2()
                {
                    Ctrl = CmAccess.Option.AllowLocal | CmAccess.Option.AllowFwConnection | CmAccess.Option.AllowLan
                };



                session = _api.CmAccess2(CmAccessOption.LocalLan, access);
                bool ok = _api.CmActLicenseControl(session, CmActLicenseControlOption.WriteLicenseInformationFile, licenseInformationFileContent);
                // Code and text are read straight after the write so they describe that call.
                ErrorCodes errorcode = _api.CmGetLastErrorCode();
                string errortext = _api.CmGetLastErrorText();
                if ((errorcode != ErrorCodes.Ok) && !string.IsNullOrEmpty(errortext))
                {
                    result.StatusMessages.Add(new StatusMessage(errortext, StatusMessageType.Debug));
                }
            }
            catch (Exception ex)
            {
                result.StatusMessages.Add(new StatusMessage(ex, StatusMessageType.Debug));
                if (session != null)
                    _api.CmRelease(session);
            }

            return result;
        }
        /// <summary>
        /// Looks for the given license on every container and, on each box where it is found, runs
        /// the activation crypt call for its firm and product code. An ended usage period only adds
        /// a message; the search still runs.
        /// </summary>
        public Result ActivateLicense(LicenseData licenseToActivate)
        {
            var result = new Result();

            if (licenseToActivate.UsagePeriodEnded)
            {
                result.StatusMessages.Add(new StatusMessage(Resources.LicenseUsagePeriodTimeEnded, StatusMessageType.Debug));    
            }

            GetLicenseContainersResult containers = GetLicenseContainers();

            result.AddResult(containers);

            foreach (LicenseContainer lc in containers.LicenseContainers)
            {
                // Licenses are read per container with firm code 101652, and only entries equal to
                // licenseToActivate are used.
                GetLicensesResult gls = lc.GetLicenses(new GetLicenseParameters(null, 101652, false, false));
                result.AddResult(gls);
                foreach (LicenseData l in gls.Licenses)
                {
                    if (!l.Equals(licenseToActivate))
                    {
                        continue;
                    }

                    // This session is bound to the box holding the match and to the license's firm
                    // and product code.
                    var access = new CmAccess2()
                    {
                        Ctrl = CmAccess.Option.AllowLocal | CmAccess.Option.AllowFwConnection | CmAccess.Option.FwFirmCode,
                        SerialNumber = lc.CmBoxInfo.SerialNumber,
                        BoxMask = lc.CmBoxInfo.BoxMask,
                        FirmCode = licenseToActivate.FirmCode,
                        ProductCode = licenseToActivate.ProductCode
                    };

                    var session = _api.CmAccess2(CmAccessOption.SessionShare, access);
                    // A session that cannot be opened ends the whole method, so later containers
                    // are not tried.
                    if (session == null)
                    {
                        return result; 
                    }

                    var data = new byte[20];
                    
                    var cryptInfo = new CmCrypt2();

                    // A failed crypt call adds a fixed status message; the loop still goes on to
                    // further matches.
                    bool ok = _api.CmCrypt2(session, CmCryptOption.Fas291ActivateLicense, cryptInfo, data);
                    if (!ok)
                    {
                        result.StatusMessages.Add(new StatusMessage("Error during license information read", StatusMessageType.Debug));
                    }

                    _api.CmRelease(session);
                }
            }
            return result;
        }
      
        /// <summary>
        /// Installs the licenses of exactly one ticket on a suitable container, optionally
        /// activating them. If no software license container with the expected firm code exists,
        /// the license information file from the resources is registered first and containers are
        /// listed again.
        /// </summary>
        public Result GetLicenseFromTicket(string[] ticketIds, string serverUrl=null, bool activateLicense=false)
        {
            var result = new Result();

            if (ticketIds == null || ticketIds.Length != 1)
            {
                result.StatusMessages.Add(new StatusMessage(Resources.ActivateSwlFromTicket_MultipleTicketsGiven));
                return result;
            }

            GetLicenseContainersResult containers = GetLicenseContainers();

            result.AddResult(containers);

            if (result.HasError)
            {
                return result;
            }

            if (!containers.LicenseContainers.Any(lc => lc.IsSoftwareLicenseContainer() && lc.SoftwareLicenseFirmCode == Constants.SoftwareLicenseFirmItemCode))
            {
                result.AddResult(RegisterLicenseInformationFile(Resources.VALVINOR_Lif));
                if (result.HasError)
                {
                    return result;
                }

                containers = GetLicenseContainers();
                result.AddResult(containers);
                if (result.HasError)
                {
                    return result;
                }
            }

            // Without serverUrl a built-in gateway address is used.
            var server = new LicenseServer(serverUrl ??"https://license-gateway.example/gatewaysExt", "", "", "", 300);


            // Licenses for the ticket are requested, with software licenses included.
            GetLicensesResult tg = server.GetLicenses(false, ticketIds,  false, null,true);

            result.AddResult(tg);
            if (result.HasError)
            {
                return result;
            }

            // More than one distinct license under LicenseDataComparer counts as mixed. An empty
            // list passes here and is caught by the null check below.
            if (tg.Licenses.Distinct(new LicenseDataComparer()).Count() > 1)
            {
                result.StatusMessages.Add(new StatusMessage(Resources.ActivateSwlFromTicket_MixedLicensesPresent));
                return result;
            }

            LicenseData licenseToActivate = tg.Licenses.FirstOrDefault();

            if (licenseToActivate == null)
            {
                result.StatusMessages.Add(new StatusMessage(Resources.NoActivatableLicensePresent));
                return result;
            }

            // Software licenses need the software container with the expected firm code; every
            // other license takes the first container that is not a software container.
            LicenseContainer lcSwValid = containers.LicenseContainers.FirstOrDefault(lc =>
                                                licenseToActivate.IsSoftwareLicense ? //wir haben entwder einen swl ticket oder soft dongle ticket..nur dann wird in abhängigkeit vom nutzer die richtige licenseContainer zur verfung benützt..sprich die grösse der containerIds...hardwares sind kleiner als 12 stellen alle softwares verwenden 20stellige serialnummers
                                                lc.IsSoftwareLicenseContainer() && lc.SoftwareLicenseFirmCode == Constants.SoftwareLicenseFirmItemCode
                                                    : !lc.IsSoftwareLicenseContainer());

            var licenseParameters = new SetLicenseParameters(server, null, ticketIds);

            if (lcSwValid == null)
            {
                result.StatusMessages.Add(new StatusMessage(Resources.ActivateSwlFromTicket_NoValidContainerFound));
                return result;
            }

            // Only the single chosen license is installed, with the ticket ids passed along in the
            // parameters.
            Result installLicensesFromServer1 = lcSwValid.SetLicenses(new List<LicenseData> { licenseToActivate },licenseParameters);

            result.AddResult(installLicensesFromServer1);

            // Activation runs only after the install and is added even if the install reported
            // errors.
            if (activateLicense)
               result.AddResult(ActivateLicense(licenseToActivate));

            return result;
        }

        /// <summary>
        /// Returns the ticket's licenses from the server without a ticket count check. Mixed
        /// licenses are only flagged and are still returned.
        /// </summary>
        public GetLicensesResult GetLicenseInformationFromTickets(string[] ticketIds, string serverUrl = null)
        {          var result = new GetLicensesResult();

             var server = new LicenseServer(serverUrl ??"https://license-gateway.example/gatewaysExt", "", "", "", 300);
            
            var tg = server.GetLicenses(false, ticketIds, false, null, true);

            result.AddResult(tg);

            if (tg.Licenses.Distinct(new LicenseDataComparer()).Count() > 1)
            {
                result.StatusMessages.Add(new StatusMessage(Resources.ActivateSwlFromTicket_MixedLicensesPresent));
            }

            return result;
        }

        /// <summary>
        /// Uses the default of no LAN search, so only local and Online containers of the software
        /// type remain.
        /// </summary>
        internal GetLicenseContainersResult GetSoftwareLicenseContainer()
        {
            Programming instance = Instance;
            GetLicenseContainersResult containers = instance.GetLicenseContainers(
                                            LicenseContainerType.SoftwareLicenseContainer);
            return containers;
        }

        #endregion

        #region nested types

        #endregion
    }

}
