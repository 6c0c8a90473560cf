namespace MIVEZA.License.Core.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using VALVINOR.TechnologyGuarding.Utility.OnlineCommunication;
    using VALVINOR.AN.PviServices;
    using MIVEZA.License.Core.Data;
    using MIVEZA.License.Core.HelpClasses;
    using MIVEZA.License.Core.Invoke;
    using MIVEZA.License.Core.Results;
    using VALVINOR.TechnologyGuarding.Utility.Extensions;
    using VALVINOR.Core.Extensions;

    internal class PviWrapper
    {
        /// <summary>
        /// The layout is packed and sequential so the native side sees two 32-bit integers back to
        /// back, 8 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [CLSCompliant(false)]
        private struct APIFC_PviSecure
        {
            public Int32 first;
            public Int32 second;
        }

        private static int _pviSessionNumber;
        private readonly OnlineConnection _connection;
        private bool _connectionAlreadyInitialized;
        private OnlineCommunication _onlineCommunication;
        private Cpu _pviCpuObject;
        private Thread _pviThread;
        private bool _threadAbort;
        private readonly ManualResetEvent _waitForPviObjDisconnect = new ManualResetEvent(false);
        private readonly ManualResetEvent _waitForPviSrvDisconnect = new ManualResetEvent(false);

        private readonly string _pviSessionName = "MIVEZA.License.Core.Communication.PviWrapper_";

        public PviWrapper(OnlineConnection connection)
        {
            _connection = connection;
            // The static counter gives each instance its own PVI session name, for example "..._0"
            // and then "..._1". The increment is not thread-safe.
            _pviSessionName += _pviSessionNumber++;
        }

        public bool IsConnected
        {
            get;
            private set;
        }

        public void Connect()
        {
            // A Thread object cannot be restarted, so a new one is created once the previous loop
            // has ended. If Connect is called while the loop is still running, Start throws.
            if (_pviThread == null || !_pviThread.IsAlive)
            {
                _pviThread = new Thread(PviMessageLoop);
            }

            _pviThread.Start();
        }

        public void Disconnect()
        {
            CloseConnection();

            // _threadAbort is set by error or disconnect handlers, or when PviMan is missing. In
            // those cases the pump may never wake up, so the thread is aborted instead of waiting
            // up to 1000 ms.
            if (!_threadAbort)
            {
                _pviThread.Join(1000);
            }
            else
            {
                _pviThread.Abort();
            }
        }

        internal void ActivateContainerBlink(ActivateContainerBlinkParameters parameters)
        {
            // The call is silently skipped when there is no connected CPU. Colour, count and
            // interval are cast to uint, so negative values wrap around.
            if (IsConnected && _pviCpuObject != null)
            {
                _pviCpuObject.BlinkDongle(parameters.Container.CmBoxInfo.BoxMask.ToString(CultureInfo.InvariantCulture),
                    parameters.Container.CmBoxInfo.SerialNumber.ToString(CultureInfo.InvariantCulture),
                    (uint)parameters.Color, (uint)parameters.BlinkCount, (uint)parameters.Interval);
            }
        }

        internal GetContextFileResult CreateContextFileBufferFromContainer(LicenseContainer container, out string buffer, uint[] firmCodes)
        {
            var getContextFileResult = new GetContextFileResult();
            buffer = null;

            // This must only be called after a connection exists. _pviCpuObject is not
            // null-checked here, and a null firmCodes array throws.
            var errorCode = _pviCpuObject.GetLicenseContext(container.CmBoxInfo.BoxMask.ToString(CultureInfo.InvariantCulture),
                container.CmBoxInfo.SerialNumber.ToString(CultureInfo.InvariantCulture),
                firmCodes.Select(item => item.ToString(CultureInfo.InvariantCulture)).ToArray(), ref buffer);

            if (errorCode == 0)
            {
                // Converting to ASCII replaces every non-ASCII character with '?', so the context
                // buffer holds only ASCII text.
                var byteUtf8 = Encoding.UTF8.GetBytes(buffer);
                var byteAscii = Encoding.Convert(Encoding.UTF8, Encoding.ASCII, byteUtf8);
                getContextFileResult.ContextFileBuffer = Encoding.ASCII.GetString(byteAscii);
            }
            else
            {
                getContextFileResult.StatusMessages.Add(new StatusMessage("PVI error: " + errorCode, VALVINOR.TechnologyGuarding.Interfaces.Results.StatusMessageType.Error));
            }

            return getContextFileResult;
        }

        internal GetLicenseContainersResult GetLicenseContainers()
        {
            var result = new GetLicenseContainersResult();

            var licenseContainers = new List<LicenseContainer>();
            var xmlList = string.Empty;

            var errorCode = _pviCpuObject.GetListOfDongles(ref xmlList);

            if (errorCode == 0)
            {
                using (var xmlReader = XmlReader.Create(new StringReader(xmlList)))
                {
                    // A dongle missing any of BoxMask, SerNum, MajorVers or MinorVers is skipped.
                    // A value that is present but not numeric makes Parse throw out of this
                    // method.
                    while (xmlReader.ReadToFollowing("Dongle")) // while there are still Dongle elements...
                    {
                        var attribute = xmlReader.GetAttribute("BoxMask");

                        if (string.IsNullOrEmpty(attribute)) 
                                continue;

                        var cmBoxInfo = new CodeMeter.CmBoxInfo {BoxMask = ushort.Parse(attribute)};

                        attribute = xmlReader.GetAttribute("SerNum");

                        if (string.IsNullOrEmpty(attribute))
                            continue;

                        cmBoxInfo.SerialNumber = uint.Parse(attribute);

                        attribute = xmlReader.GetAttribute("MajorVers");

                        if (string.IsNullOrEmpty(attribute))
                            continue;

                        cmBoxInfo.MajorVersion = byte.Parse(attribute);

                        attribute = xmlReader.GetAttribute("MinorVers");

                        if (string.IsNullOrEmpty(attribute))
                            continue;

                        cmBoxInfo.MinorVersion = byte.Parse(attribute);

                        licenseContainers.Add(new LicenseContainer(cmBoxInfo, LicenseContainerSource.Online, LicenseContainerType.Stick));

                    }
                }
            }
            else
            {
                // A failure to list dongles is reported only as a warning, and an empty container
                // list is still returned.
                result.StatusMessages.Add(new StatusMessage("PVI error: " + errorCode, VALVINOR.TechnologyGuarding.Interfaces.Results.StatusMessageType.Warning));
            }

            result.LicenseContainers = licenseContainers;

            return result;
        }

        internal GetLicensesResult GetLicensesFromContainer(LicenseContainer container, GetLicenseParameters licenseParameters = null)
        {
            var getLicensesResult = new GetLicensesResult();

            var licenseList = new List<LicenseData>();
            string xmlList = string.Empty;

            var errorCode = _pviCpuObject.GetExistingLicense(container.CmBoxInfo.BoxMask.ToString(CultureInfo.InvariantCulture),
                container.CmBoxInfo.SerialNumber.ToString(CultureInfo.InvariantCulture), ref xmlList);

            if (errorCode == 0)
            {
                // An empty XML answer with error code 0 gives an empty license list and no status
                // message.
                if (!string.IsNullOrEmpty(xmlList))
                {
                    using (var xmlReader = XmlReader.Create(new StringReader(xmlList)))
                    {
                        while (xmlReader.ReadToFollowing("License"))
                        {
                            var licenseData = new LicenseData();

                            // Attributes that are missing keep their default values, so a License
                            // element with no attributes still adds an entry.
                            var attribute = xmlReader.GetAttribute("FirmCode");
                            if (!string.IsNullOrEmpty(attribute))
                                licenseData.FirmCode = uint.Parse(attribute);

                            attribute = xmlReader.GetAttribute("Count");
                            if (!string.IsNullOrEmpty(attribute))
                                licenseData.Count = int.Parse(attribute);

                            attribute = xmlReader.GetAttribute("OrderNum");
                            if (!string.IsNullOrEmpty(attribute))
                                licenseData.OrderNumber = attribute;

                            attribute = xmlReader.GetAttribute("Desc");
                            if (!string.IsNullOrEmpty(attribute))
                                licenseData.Description = attribute;

                            licenseList.Add(licenseData);
                        }
                    }
                }
            }
            else
            {
                getLicensesResult.StatusMessages.Add(new StatusMessage("PVI error: " + errorCode, VALVINOR.TechnologyGuarding.Interfaces.Results.StatusMessageType.Error));
            }

            // The result always carries a list, which is empty on a PVI error.
            getLicensesResult.Licenses.AddRange(licenseList);

            return getLicensesResult;
        }

        internal Result LoadUpdateFileBufferToContainer(string updateFileBuffer)
        {
            var setUpdateFileBufferToContainerResult = new Result();

            // A zero error code yields a Result with no status messages.
            var errorCode = _pviCpuObject.UpdateLicenseData(updateFileBuffer);

            if (errorCode != 0)
            {
                setUpdateFileBufferToContainerResult.StatusMessages.Add(new StatusMessage("PVI error: " + errorCode, VALVINOR.TechnologyGuarding.Interfaces.Results.StatusMessageType.Error));
            }

            return setUpdateFileBufferToContainerResult;
        }

        private void CloseConnection()
        {
            if (!PviManagerIsRunning() || _pviCpuObject == null)
            {
                return;
            }

            // Connected is removed first so a late connect event cannot set IsConnected again
            // during teardown.
            _pviCpuObject.Connected -= PviCpuObjectOnConnected;

            if (_pviCpuObject.HasLinkObject)
            {
                // The handler is attached here and not in ConnectCpuObject, so only a deliberate
                // close reaches the teardown logic.
                _pviCpuObject.Disconnected += PviCpuObjectOnDisconnected;

                if (!_connectionAlreadyInitialized && _onlineCommunication != null)
                {
                    _onlineCommunication.DisconnectCpu();
                }

                // The wait is limited to 1000 ms, so a disconnect that never completes cannot
                // block the caller. Reset re-arms the event for a later close.
                _waitForPviObjDisconnect.WaitOne(1000);
                _waitForPviObjDisconnect.Reset();
            }
        }

        private bool PviManagerIsRunning()
        {
            // If the PviMan process is missing, no disconnect event can arrive. The abort flag
            // tells Disconnect to abort the thread instead of joining it.
            var processes = Process.GetProcessesByName("PviMan");
            var firstOrDefault = processes.FirstOrDefault();

            if (firstOrDefault == null)
            {
                _threadAbort = true;
            }

            return firstOrDefault != null;
        }

        private void ConnectCpuObject(bool connectionAlreadyInitialized)
        {
            // SNMP is switched off before the CPU is connected or fetched.
            _onlineCommunication.UseSnmp = false;

            _pviCpuObject = !connectionAlreadyInitialized 
                ? _onlineCommunication.ConnectCpu(_pviSessionName, _connection.DeviceParameters, _connection.ConnectionParameters)
                : _onlineCommunication.GetCentralCpu();
            if (_pviCpuObject != null)
            {
                // Error is subscribed along with Connected, so a failed connect still raises the
                // initialization event and waiting callers are released.
                _pviCpuObject.Connected += PviCpuObjectOnConnected;
                _pviCpuObject.Error += PviCpuObjectOnError;
            }
        }

        private void PviCpuObjectOnConnected(object sender, PviEventArgs pviEventArgs)
        {
            var cpu = sender as Cpu;
            IsConnected = cpu != null && cpu.IsConnected;
            Programming.Instance.RaiseConnectionInitializedEvent();
        }

        private void PviCpuObjectOnDisconnected(object sender, PviEventArgs pviEventArgs)
        {
            // Disconnect codes 0, 12040 and 4808 end the session. On any other code the handler
            // stays attached and the wait in CloseConnection runs out after its 1000 ms.
            if (pviEventArgs.ErrorCode == 0 || pviEventArgs.ErrorCode == 12040 || pviEventArgs.ErrorCode == 4808)
            {
                if (_pviCpuObject != null)
                {
                    _pviCpuObject.Disconnected -= PviCpuObjectOnDisconnected;
                }

                // Only a session created by this wrapper is disposed. A borrowed one is left to
                // its owner.
                if (!_connectionAlreadyInitialized && _onlineCommunication != null)
                {
                    _onlineCommunication.Dispose();
                    _onlineCommunication = null;
                }

                _threadAbort = true;
                // This releases the wait in CloseConnection before its 1000 ms limit.
                _waitForPviObjDisconnect.Set();
            }
        }

        private void PviCpuObjectOnError(object sender, PviEventArgs pviEventArgs)
        {
            // An error ends the message loop. The initialization event is still raised, with
            // IsConnected left unchanged.
            _threadAbort = true;
            Programming.Instance.RaiseConnectionInitializedEvent();
        }

        [DllImport("PviCom64.dll", EntryPoint = "#31", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Pvi64ServerClient(IntPtr pviSecure, int flag);

        [DllImport("PviCom.dll", EntryPoint = "#31", CallingConvention = CallingConvention.Cdecl)]
        private static extern int PviServerClient(IntPtr pviSecure, int flag);

        private static int CallPviComServerClientFunction(IntPtr pviSecure, int flag)
        {
            // The pointer size selects the native DLL that matches the process bitness: 8 bytes
            // loads PviCom64.dll, and any other size loads PviCom.dll.
            var pointerSize = Marshal.SizeOf(typeof(IntPtr));

            return pointerSize == 8
                ? Pvi64ServerClient(pviSecure, flag)
                : PviServerClient(pviSecure, flag);
        }

        private static bool CheckForExistingConnection(OnlineCommunication onlineCommunication)
        {
            var cpu = onlineCommunication.GetCentralCpu();
            return cpu != null && cpu.IsConnected;
        }

        private static int DeactivateTrialMessageBox()
        {
            var apifcPviSecure = new APIFC_PviSecure {first = 1381322324, second = -1381322325};
            var pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (APIFC_PviSecure)));
            Marshal.StructureToPtr(apifcPviSecure, pData, false);

            var returnValue = CallPviComServerClientFunction(pData, 0);

            Marshal.FreeHGlobal(pData);

            return returnValue;
        }

        private void PviMessageLoop()
        {
            _threadAbort = false;

            // The result is fixed per loop run. While true, this wrapper borrows the central CPU
            // and must never disconnect or dispose the shared OnlineCommunication.
            _connectionAlreadyInitialized = OnlineCommunication.IsInitialized;

            if (!_connectionAlreadyInitialized)
            {
                DeactivateTrialMessageBox();

                // Timeout and remote server settings are global, so they are applied only when
                // this wrapper is the first to initialize.
                OnlineCommunication.SetTimeout(5);

                if (!_connection.Server.IsNullOrEmpty())
                {
                    OnlineCommunication.SetRemoteParameters(_connection.Server, _connection.Port);
                }
            }

            _onlineCommunication = OnlineCommunication.GetOnlineCommunication();

            ConnectCpuObject(_connectionAlreadyInitialized);

            if (_connectionAlreadyInitialized)
            {
                // With a session that already exists, no Connected event will fire for this
                // wrapper, so the handler is called directly to set IsConnected and raise the
                // initialization event. The argument values are placeholders and only the sender
                // is read.
                PviCpuObjectOnConnected(_pviCpuObject, new PviEventArgs("a", "b", 1, "en", VALVINOR.AN.PviServices.Action.Connect));
            }
            else
            {
                try
                {
                    User32.WindowMessage message;
                    // The PVI callbacks need a Win32 message pump on the thread that created the
                    // connection. The loop ends when GetMessage returns 0 or -1, or when a handler
                    // sets _threadAbort.
                    while (!_threadAbort && User32.GetMessage(out message, IntPtr.Zero, 0, 0) > 0)
                    {
                        User32.TranslateMessage(ref message);
                        User32.DispatchMessage(ref message);
                        if (_threadAbort)
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                {

                }

                // Nothing in this class sets this event, so the wait always takes the full 1000 ms
                // before the thread exits.
                _waitForPviSrvDisconnect.WaitOne(1000);
                _waitForPviSrvDisconnect.Reset();
            }
        }
    }
}
