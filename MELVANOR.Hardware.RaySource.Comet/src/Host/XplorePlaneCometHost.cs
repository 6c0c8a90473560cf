/*
 * Runs a Windows Forms host that carries commands from a named-pipe client to the static
 * CometPviClient and sends back results and event pushes. The window is normally hidden in the
 * tray. The constructor builds the controls, installs the PVI logger and local event handlers, and
 * opens one command pipe and one response pipe. It then starts three UI-thread timers: a 50 ms
 * pipe poll, a 100 ms connection-state poll and a 1 s watchdog heartbeat. Each command line is
 * parsed by MessageSerializer and handled by CommandDispatcher, and its JSON reply is written
 * under WriteLock, which PushNotifier shares for pushes from PVI threads. The same form is also a
 * test window whose buttons call CometPviClient directly and log through SafeInvoke.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Windows.Forms;
using MELVANOR.Hardware.RaySource.Comet.Messages;
using MELVANOR.Hardware.RaySource.Comet.Messages.Commands;
using MELVANOR.Hardware.RaySource.Comet.Messages.Responses;
using MELVANOR.Hardware.RaySource.Comet.Host.Pipe;

namespace MELVANOR.Hardware.RaySource.Comet.Host
{
    /// <summary>
    /// The form is hidden on load and again on a user close, so its timers and pipe polling keep
    /// running with no window shown. Only ColseForm ends the application.
    /// </summary>
    public class XplorePlaneCometHost : Form
    {
        /// <summary>
        /// The client writes commands to this name. The server opens it with PipeDirection.In, so
        /// the host never writes here.
        /// </summary>
        private const string CmdPipeName = "XP.Hardware.RaySource.Comet.Cmd";
        /// <summary>
        /// Responses and pushes share this outbound pipe, so both kinds of line arrive on one
        /// stream and differ only by their content, such as PushType.
        /// </summary>
        private const string RspPipeName = "XP.Hardware.RaySource.Comet.Rsp";

        /// <summary>
        /// Gates log pushes in the logger callback. It is true only between a completed connection
        /// and the next CleanupPipe.
        /// </summary>
        private volatile bool _isPipeConnected;
        /// <summary>
        /// Polls the pipes every 50 ms on the UI thread. It is created only in StartPipeLoop and
        /// stopped by CleanupPipe.
        /// </summary>
        private System.Windows.Forms.Timer? _pipeTimer;
        private NamedPipeServerStream? _cmdPipe;
        private NamedPipeServerStream? _rspPipe;
        private StreamReader? _pipeReader;
        private StreamWriter? _pipeWriter;
        /// <summary>
        /// True from StartPipeLoop until both connection waits have completed. While it is set, a
        /// tick only checks the two async results.
        /// </summary>
        private bool _isWaitingConnection;
        /// <summary>
        /// Async handles from BeginWaitForConnection. They are polled through IsCompleted instead
        /// of waited on, so the UI thread never blocks on a connection.
        /// </summary>
        private IAsyncResult? _cmdConnectResult;
        private IAsyncResult? _rspConnectResult;
        /// <summary>
        /// Static, so every instance of this form and the PushNotifier it is handed serialise their
        /// pipe writes on one object.
        /// </summary>
        private static readonly object WriteLock = new object();
        /// <summary>
        /// Drives PviConnectTimer_Tick every 100 ms.
        /// </summary>
        private System.Windows.Forms.Timer? _pviConnectTimer;
        /// <summary>
        /// Drives WatchDogTimer_Tick every 1000 ms.
        /// </summary>
        private System.Windows.Forms.Timer? _watchDogTimer;
        /// <summary>
        /// Flips once per successful watchdog write and selects the heartbeat dot colour.
        /// </summary>
        private bool _heartbeatToggle;
        /// <summary>
        /// Re-entrancy guard for PipeTimer_Tick. It is set only around reading and handling one
        /// command line.
        /// </summary>
        private bool _isProcessingCommand = false;

        /// <summary>
        /// Designer container. InitializeComponent never assigns it, and Dispose checks it for
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;


        #region 平台调用与工具方法
        /// <summary>
        /// Win32 PeekNamedPipe, declared only to learn how many bytes wait on the command pipe
        /// without reading them.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool PeekNamedPipe(
            Microsoft.Win32.SafeHandles.SafePipeHandle hNamedPipe,
            IntPtr lpBuffer,
            uint nBufferSize,
            IntPtr lpBytesRead,
            out uint lpTotalBytesAvail,
            IntPtr lpBytesLeftThisMessage);

        /// <summary>
        /// Called once per tick after the connection check. A failed peek counts as no data, so a
        /// pipe error shows up on a later tick instead of here.
        /// </summary>
        private bool HasPipeData()
        {
            if (_cmdPipe == null || !_cmdPipe.IsConnected) return false;
            // The null buffer with size 0 makes this a pure query: nothing is consumed, and avail
            // holds the total bytes waiting. It returns false when the pipe is missing, not
            // connected, or the call fails.
            return PeekNamedPipe(_cmdPipe.SafePipeHandle, IntPtr.Zero, 0, IntPtr.Zero, out uint avail, IntPtr.Zero) && avail > 0;
        }
        #endregion

        // ==================== UI 控件 ====================

        // 布局
        private TableLayoutPanel _mainLayout = null!;
        /// <summary>
        /// Fills the fixed 450-pixel first row of _mainLayout. Its five group boxes are placed by
        /// absolute Location, not docked.
        /// </summary>
        private Panel _operationPanel = null!;

        // 分组
        private GroupBox _connGroup = null!;
        /// <summary>
        /// The group boxes only frame their controls. No logic reads them.
        /// </summary>
        private GroupBox _xrayGroup = null!;
        private GroupBox _paramGroup = null!;
        private GroupBox _statusGroup = null!;
        private GroupBox _logGroup = null!;

        // 连接参数
        private Label _lblIpAddress = null!;
        private Label _lblPort = null!;
        private Label _lblCpuName = null!;
        private Label _lblSourcePort = null!;
        private Label _lblStationNumber = null!;
        /// <summary>
        /// Read once on each Initialize click. The ranges set in InitializeComponent bound what
        /// reaches CometPviClient.Initialize.
        /// </summary>
        private TextBox _txtIpAddress = null!;
        private NumericUpDown _nudPort = null!;
        private TextBox _txtCpuName = null!;
        private NumericUpDown _nudSourcePort = null!;
        private NumericUpDown _nudStationNumber = null!;
        /// <summary>
        /// The enabled state of these three buttons follows ConnectionStateChanged. The one
        /// exception is Initialize, which OnInitialize disables itself while it runs.
        /// </summary>
        private Button _btnInitialize = null!;
        private Button _btnConnectVariables = null!;
        private Button _btnDisconnect = null!;
        /// <summary>
        /// Updated only by the ConnectionStateChanged handler in SubscribeLocalEvents.
        /// </summary>
        private Label _lblConnectionState = null!;
        /// <summary>
        /// Rewritten every 100 ms from CurrentConnectionState, independent of events. It can
        /// briefly disagree with _lblConnectionState.
        /// </summary>
        private Label _lblPviState = null!;
        /// <summary>
        /// A dot that WatchDogTimer_Tick recolours: LimeGreen or Gray while writes succeed, Red
        /// after a failure.
        /// </summary>
        private Label _lblHeartbeat = null!;

        // 射线控制
        private Button _btnTurnOn = null!;
        private Button _btnTurnOff = null!;

        // 参数设置
        private Label _lblVoltage = null!;
        private NumericUpDown _nudVoltage = null!;
        private Button _btnSetVoltage = null!;
        private Label _lblCurrent = null!;
        private NumericUpDown _nudCurrent = null!;
        private Button _btnSetCurrent = null!;

        // 状态读取
        private Button _btnReadVoltage = null!;
        private Button _btnReadCurrent = null!;
        private Button _btnReadSystemStatus = null!;
        private Button _btnReadErrors = null!;

        // 维护操作
        private GroupBox _maintGroup = null!;
        private Button _btnWarmUp = null!;
        private Button _btnTraining = null!;
        private Button _btnFilamentCalibration = null!;
        private Button _btnAutoCenter = null!;
        private Button _btnTxiOn = null!;
        private Button _btnTxiOff = null!;
        /// <summary>
        /// Starts enabled and is not in SetOperationButtonsEnabled, so force exit stays reachable
        /// in every connection state.
        /// </summary>
        private Button _btnForceExit = null!;


        // 日志
        private RichTextBox _rtbLog = null!;
        /// <summary>
        /// Created in InitializeTrayIcon. ColseForm or Dispose nulls it after release, so the other
        /// one skips it.
        /// </summary>
        private NotifyIcon _notifyIcon = null!;

        /// <summary>
        /// The order is needed. Controls must exist before the tray, logger and event handlers
        /// touch them, and the logger is installed before the timers start so that PVI calls made
        /// by the timers already log here.
        /// </summary>
        public XplorePlaneCometHost()
        {
            // Creates every control field that the later steps dereference.
            InitializeComponent();
            InitializeTrayIcon();
            SetupLogger();
            SubscribeLocalEvents();
            // Creates both pipes, begins the connection waits and starts the 50 ms poll.
            StartPipeLoop();
            // Starts the state poll and the heartbeat even before Initialize is clicked. Their
            // failures are only logged.
            StartCometPviTimer();
        }

        /// <summary>
        /// Builds the tray menu: a disabled title, a separator, a restore item and an Exit item
        /// that only shows a warning.
        /// </summary>
        private void InitializeTrayIcon()
        {
            ContextMenuStrip trayMenu = new ContextMenuStrip();
            trayMenu.Items.Add("XplorePlane Comet Host", null, null);
            trayMenu.Items[0].Enabled = false; // 标题行不可点击
            trayMenu.Items.Add(new ToolStripSeparator());            
            // ShowInTaskbar is set again before Show, because hiding to the tray turns it off.
            // Restoring from Minimized brings the window back to its normal size.
            trayMenu.Items.Add("测试窗口|Test(&S)", null, (s, e) => { ShowInTaskbar = true; base.Show(); WindowState = FormWindowState.Normal; Activate(); });
            // OnExitClick shows a message box and does not end the process.
            trayMenu.Items.Add("退出|Exit(&X)", null, OnExitClick);

            // Shown immediately. Since the form starts hidden, the tray icon is the way to reach
            // the window.
            _notifyIcon = new NotifyIcon
            {
                Icon = Properties.Resource.Comet_Host_Icon, // 复用应用程序图标
                Text = "XP.Hardware.RaySource.Comet.Host",
                Visible = true,
                ContextMenuStrip = trayMenu
            };

            // 双击托盘图标显示主窗口
            _notifyIcon.DoubleClick += (s, e) => { ShowInTaskbar = true; base.Show(); WindowState = FormWindowState.Normal; Activate(); };
        }

        /// <summary>
        /// Installs the one callback through which CometPviClient log output reaches the log box
        /// and, while a client is connected, the pipe.
        /// </summary>
        private void SetupLogger()
        {
            // The PVI client can log from its own threads. AppendLog marshals to the UI, and the
            // push goes out only while a pipe client is connected.
            CometPviClient.SetLogger((level, message, logArgs) =>
            {
                // 本地UI输出
                string logMsg = logArgs != null && logArgs.Length > 0
                    ? FormatLogMessage(message, logArgs)
                    : message;
                // Example: a level whose text is Info, with message "U={0}" and arguments (50),
                // produces "[Info] U=50" before AppendLog adds the timestamp.
                AppendLog($"[{level}] {logMsg}");

                // 推送到管道客户端
                if (_isPipeConnected)
                {
                    // The raw template and its arguments are sent separately, so the client can
                    // format them itself. Null arguments become empty strings here, while the
                    // local text shows them as "null".
                    var pushResponse = new LogResponse
                    {
                        Success = true,
                        PushType = "Log",
                        Level = level.ToString(),
                        Message = message,
                        Args = logArgs != null ? Array.ConvertAll(logArgs, a => a?.ToString() ?? "") : null
                    };
                    // This runs on whatever thread raised the log, not necessarily the UI thread.
                    PushNotifier.SendPush(pushResponse);
                }
            });
        }

        #region 管道通信

        /// <summary>
        /// Called only from the constructor, so one pipe pair is created per form. With a maximum
        /// of one instance, a second server for either name cannot be opened while these exist.
        /// </summary>
        private void StartPipeLoop()
        {
            // Byte mode keeps no message boundaries. Commands are framed by newlines, as ReadLine
            // reads them.
            _cmdPipe = new NamedPipeServerStream(
                CmdPipeName, PipeDirection.In, 1,
                PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            _rspPipe = new NamedPipeServerStream(
                RspPipeName, PipeDirection.Out, 1,
                PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

            // Both waits start together and complete independently, so the client may open the two
            // names in either order.
            _cmdConnectResult = _cmdPipe.BeginWaitForConnection(null, null);
            _rspConnectResult = _rspPipe.BeginWaitForConnection(null, null);
            _isWaitingConnection = true;
            AppendLog("[管道] 等待客户端连接...");

            // The 50 ms interval means a waiting command is noticed about one tick after it
            // arrives, plus the time taken by any earlier dispatch.
            _pipeTimer = new System.Windows.Forms.Timer();
            _pipeTimer.Interval = 50;
            _pipeTimer.Tick += PipeTimer_Tick;
            _pipeTimer.Start();
        }

        /// <summary>
        /// One poll step. It finishes connecting, detects a lost client, or reads, parses,
        /// dispatches and answers at most one command line.
        /// </summary>
        private void PipeTimer_Tick(object sender, EventArgs e)
        {
            // The Windows Forms timer runs on the UI thread, and the synchronous dispatch below
            // can pump messages (for example through a MessageBox). This flag stops a re-entrant
            // tick from reading a second command in the middle of the first.
            if (_isProcessingCommand) return;

            try
            {
                if (_isWaitingConnection)
                {
                    // Both pipes must finish connecting before either End call runs. The client
                    // has to open the command and the response pipe, and commands are not read
                    // until both exist.
                    if (_cmdConnectResult!.IsCompleted && _rspConnectResult!.IsCompleted)
                    {
                        // The End calls complete the waits and rethrow any connection error into
                        // the catch below, which then cleans up.
                        _cmdPipe!.EndWaitForConnection(_cmdConnectResult);
                        _rspPipe!.EndWaitForConnection(_rspConnectResult);

                        // Both use the default UTF-8 encoding of StreamReader and StreamWriter.
                        // AutoFlush sends each WriteLine straight into the pipe.
                        _pipeReader = new StreamReader(_cmdPipe);
                        _pipeWriter = new StreamWriter(_rspPipe) { AutoFlush = true };

                        // The notifier shares WriteLock with WriteResponse, so a push raised from
                        // another thread can never interleave its line with a command response on
                        // the same stream.
                        PushNotifier.Initialize(_pipeWriter, WriteLock);

                        // The push handlers are added only once the writer exists, so PVI events
                        // raised before a client connects are never forwarded.
                        SubscribePviPushEvents();
                        // This is set after the writer and notifier are ready. The logger checks
                        // it from PVI threads, which is why the field is volatile.
                        _isPipeConnected = true;
                        // Cleared last, so the next tick takes the command path only after
                        // everything above has succeeded.
                        _isWaitingConnection = false;
                        AppendLog("[管道] 客户端已连接");
                    }
                    // While waiting for a connection, the tick does nothing else, so the
                    // connection-loss checks below never see pipes that are still connecting.
                    return;
                }

                // Only the command pipe is checked here. Loss of the response pipe shows up when a
                // later write throws into the catch.
                if (!_cmdPipe!.IsConnected)
                {
                    AppendLog("[管道] 客户端已断开");
                    // CleanupPipe also stops this timer, so ticks stop after the client goes away.
                    CleanupPipe();
                    return;
                }

                // PeekNamedPipe checks for waiting bytes without blocking, so ReadLine is only
                // reached when data has arrived and never stalls the UI thread between commands.
                if (!HasPipeData()) return;

                _isProcessingCommand = true;
                try
                {
                    // Commands are newline-delimited JSON, one per line. A null return means the
                    // client closed its end of the stream.
                    string? line = _pipeReader!.ReadLine();
                    if (line == null)
                    {
                        AppendLog("[管道] 客户端已关闭连接");
                        CleanupPipe();
                        return;
                    }

                    // The raw line is logged in cyan before parsing, so malformed input stays
                    // visible in the log.
                    AppendLog($"[管道] 收到命令：{line}", Color.Cyan);

                    // A null result is answered with an error line below. An exception thrown here
                    // goes to the outer catch and closes the pipes instead.
                    var command = MessageSerializer.DeserializeCommand(line);
                    if (command == null)
                    {
                        // A line that fails to parse still gets a response. Because the client
                        // sends one line and reads one line, this keeps it in step.
                        var errorResponse = new OperationResponse { Success = false, ErrorMessage = "命令反序列化失败" };
                        // The error reply uses the same writer and lock as a normal reply.
                        WriteResponse(_pipeWriter!, errorResponse);
                        return;
                    }

                    // Dispatch runs synchronously on the UI thread, so a slow PVI call holds up
                    // the window and all three timers until it returns.
                    var response = CommandDispatcher.Dispatch(command);
                    // The reply is written before the exit check, so a disconnect command still
                    // gets its answer.
                    WriteResponse(_pipeWriter!, response);

                    // DisconnectCommand 处理后退出管道循环
                    if (CommandDispatcher.ShouldExit)
                    {
                        AppendLog("[管道] 收到断开命令，管道循环退出");
                        // CleanupPipe stops the timer, so no further commands are read after a
                        // disconnect command.
                        CleanupPipe();
                    }
                }
                finally
                {
                    // This flag is cleared in finally, so a failed read or dispatch cannot leave
                    // the loop stuck skipping every tick.
                    _isProcessingCommand = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from connecting, reading, parsing or writing tears the whole pipe
                // pair down through CleanupPipe.
                AppendLog($"[管道] 通信异常：{ex.Message}", Color.Red);
                CleanupPipe();
            }
        }

        /// <summary>
        /// Releases both pipes with their reader and writer. A second call does no harm, because
        /// every step tolerates null fields and swallows dispose errors.
        /// </summary>
        private void CleanupPipe()
        {
            // The pipe timer stops first, so no tick can touch the streams while they are being
            // disposed.
            _pipeTimer?.Stop();
            // This is cleared before disposal, so the logger callback stops pushing to a writer
            // that is about to be closed.
            _isPipeConnected = false;
            // Each Dispose has its own try, so a failure on one stream never leaves the others
            // open. The fields are then nulled so HasPipeData sees no pipe.
            try { _pipeReader?.Dispose(); } catch { }
            // Disposing the writer also closes the response pipe beneath it. The later Dispose of
            // _rspPipe then has nothing left to do.
            try { _pipeWriter?.Dispose(); } catch { }
            try { _cmdPipe?.Dispose(); } catch { }
            try { _rspPipe?.Dispose(); } catch { }
            _pipeReader = null;
            _pipeWriter = null;
            _cmdPipe = null;
            _rspPipe = null;
        }

        /// <summary>
        /// Static, taking the writer as a parameter. Callers pass the current _pipeWriter, which is
        /// non-null from connection until CleanupPipe.
        /// </summary>
        private static void WriteResponse(StreamWriter writer, RaySourceResponse response)
        {
            string json = MessageSerializer.Serialize(response);
            // Serialization happens outside the lock, so the lock covers only the single
            // WriteLine. With AutoFlush set, each line is sent as a whole.
            lock (WriteLock)
            {
                // One JSON document per line, so the client reads exactly one line per reply.
                writer.WriteLine(json);
            }
        }
        #endregion

        /// <summary>
        /// This forwards each PVI event to the pipe client as a push line, tagged by PushType. It
        /// is called on every connection, and the handlers stack because none are ever removed.
        /// </summary>
        private void SubscribePviPushEvents()
        {
            // Copies each field of the status one to one into a StatusResponse. A field missing
            // here never reaches the client.
            CometPviClient.StatusChanged += (sender, status) =>
            {
                var push = new StatusResponse
                {
                    Success = true,
                    PushType = "StatusChanged",
                    SetVoltage = status.SetVoltage,
                    ActualVoltage = status.ActualVoltage,
                    SetCurrent = status.SetCurrent,
                    ActualCurrent = status.ActualCurrent,
                    IsXRayOn = status.IsXRayOn,
                    WarmUpStatus = status.WarmUpStatus,
                    VacuumStatus = status.VacuumStatus,
                    StartUpStatus = status.StartUpStatus,
                    AutoCenterStatus = status.AutoCenterStatus,
                    FilamentAdjustStatus = status.FilamentAdjustStatus,
                    IsInterlockActive = status.IsInterlockActive,
                    WatchdogStatus = status.WatchdogStatus,
                    PowerMode = status.PowerMode,
                    TxiStatus = status.TxiStatus
                };
                PushNotifier.SendPush(push);
            };

            CometPviClient.XRayStateChanged += (sender, isXRayOn) =>
            {
                // Data carries the bool itself for this push type.
                var push = new OperationResponse
                {
                    Success = true,
                    PushType = "XRayStateChanged",
                    Data = isXRayOn
                };
                PushNotifier.SendPush(push);
            };

            // Errors go out with Success false, so the client can tell them apart by that flag as
            // well as by PushType.
            CometPviClient.ErrorOccurred += (sender, errorMessage) =>
            {
                var push = new OperationResponse
                {
                    Success = false,
                    PushType = "ErrorOccurred",
                    ErrorMessage = errorMessage
                };
                PushNotifier.SendPush(push);
            };

            // Data carries the state's ToString text, not the value itself.
            CometPviClient.ConnectionStateChanged += (sender, state) =>
            {
                var push = new OperationResponse
                {
                    Success = true,
                    PushType = "ConnectionStateChanged",
                    Data = state.ToString()
                };
                PushNotifier.SendPush(push);
            };
        }

        #region PVI 定时器

        /// <summary>
        /// The 100 ms timer polls the connection state for the label. The 1 s timer drives the
        /// watchdog heartbeat. Both are UI timers, so their handlers may touch controls directly.
        /// </summary>
        private void StartCometPviTimer()
        {
            _pviConnectTimer = new System.Windows.Forms.Timer();
            // At 100 ms the label follows the polled state without relying on
            // ConnectionStateChanged being raised.
            _pviConnectTimer.Interval = 100;
            _pviConnectTimer.Tick += PviConnectTimer_Tick;
            _pviConnectTimer.Start();

            _watchDogTimer = new System.Windows.Forms.Timer();
            _watchDogTimer.Interval = 1000;
            _watchDogTimer.Tick += WatchDogTimer_Tick;
            _watchDogTimer.Start();
        }

        /// <summary>
        /// Refreshes _lblPviState by polling. It runs on the UI thread, so it may set label
        /// properties without SafeInvoke.
        /// </summary>
        private void PviConnectTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The return value is not used, but the call runs on every tick before the state
                // is read.
                bool raySourceStatus = CometPviClient.ReadRaySourceConnectStatus();
                // Any state other than the three named cases falls to the red default.
                var connState = CometPviClient.CurrentConnectionState;

                switch (connState)
                {
                    case PviConnectionState.RaySourceConnected:
                        _lblPviState.Text = "射线源就绪";
                        _lblPviState.ForeColor = Color.Green;
                        break;
                    case PviConnectionState.VariablesConnected:
                        _lblPviState.Text = "变量已连接";
                        _lblPviState.ForeColor = Color.DarkGoldenrod;
                        break;
                    case PviConnectionState.ServiceConnected:
                        _lblPviState.Text = "Service已连接";
                        _lblPviState.ForeColor = Color.Orange;
                        break;
                    default:
                        _lblPviState.Text = "未连接";
                        _lblPviState.ForeColor = Color.Red;
                        break;
                }
            }
            catch (Exception ex)
            {
                // The timer keeps running after an error, so a lasting fault logs about ten lines
                // a second.
                AppendLog($"[错误] 连接状态定时器出错失败：{ex.Message}", Color.Red);
            }
        }

        /// <summary>
        /// Sends one watchdog write per second and reports the result on the heartbeat dot.
        /// </summary>
        private void WatchDogTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The heartbeat goes out every second whatever the connection state is. A failure
                // turns the indicator red and is logged, but the timer keeps running.
                CometPviClient.SetWatchDog();
                // The toggle flips only after a successful SetWatchDog, so a blinking dot means
                // the writes are succeeding.
                _heartbeatToggle = !_heartbeatToggle;
                // At one tick per second, the dot shows green for one second and gray for the next
                // while writes succeed.
                _lblHeartbeat.ForeColor = _heartbeatToggle ? Color.LimeGreen : Color.Gray;
            }
            catch (Exception ex)
            {
                // Red stays until a later successful write flips the toggle and recolours the dot.
                _lblHeartbeat.ForeColor = Color.Red;
                AppendLog($"[错误] 看门狗定时器出错失败：{ex.Message}", Color.Red);
            }
        }
        #endregion
        /// <summary>
        /// This updates the test window from PVI events. Those events can arrive off the UI thread,
        /// so the button changes go through SafeInvoke.
        /// </summary>
        private void SubscribeLocalEvents()
        {
            // AppendLog and SafeInvoke marshal separately, so the log line and the control changes
            // are two UI calls.
            CometPviClient.ConnectionStateChanged += (sender, state) =>
            {
                AppendLog($"[连接状态] {state}");
                SafeInvoke(() =>
                {
                    // A state not listed in the cases leaves the controls as they are.
                    switch (state)
                    {
                        case PviConnectionState.RaySourceConnected:
                            _lblConnectionState.Text = "状态: 射线源已连接";
                            _lblConnectionState.ForeColor = Color.Green;
                            _btnConnectVariables.Enabled = false;
                            _btnDisconnect.Enabled = true;
                            _btnInitialize.Enabled = false;
                            break;
                        case PviConnectionState.ServiceConnected:
                            _lblConnectionState.Text = "状态: PVI Service 已连接";
                            _lblConnectionState.ForeColor = Color.Orange;
                            // From ServiceConnected the next step is ConnectVariables, so only
                            // that button and Disconnect are usable.
                            _btnConnectVariables.Enabled = true;
                            _btnDisconnect.Enabled = true;
                            _btnInitialize.Enabled = false;
                            break;
                        case PviConnectionState.VariablesConnected:
                            _lblConnectionState.Text = "状态: 变量已连接";
                            _lblConnectionState.ForeColor = Color.DarkGoldenrod;
                            // VariablesConnected enables every operation button, and
                            // RaySourceConnected leaves them as they were. Only Disconnected turns
                            // them off again.
                            SetOperationButtonsEnabled(true);
                            // Variables are already connected, so this button is turned off again
                            // after the group enable.
                            _btnConnectVariables.Enabled = false;
                            break;
                        case PviConnectionState.Disconnected:
                            _lblConnectionState.Text = "状态: 已断开";
                            _lblConnectionState.ForeColor = Color.Red;
                            // Disconnected restores the startup layout, where only Initialize is
                            // enabled.
                            SetOperationButtonsEnabled(false);
                            _btnConnectVariables.Enabled = false;
                            _btnDisconnect.Enabled = false;
                            _btnInitialize.Enabled = true;
                            break;
                    }
                });
            };

            // Only logs. The pipe copy of this event is sent from SubscribePviPushEvents.
            CometPviClient.StatusChanged += (sender, status) =>
            {
                AppendLog($"[状态更新] 电压={status.ActualVoltage}kV, 电流={status.ActualCurrent}μA, XRay={status.IsXRayOn}");
            };

            CometPviClient.XRayStateChanged += (sender, isOn) =>
            {
                AppendLog($"[射线状态] XRay {(isOn ? "已开启" : "已关闭")}");
            };

            CometPviClient.ErrorOccurred += (sender, errorMsg) =>
            {
                AppendLog($"[错误] {errorMsg}", Color.Red);
            };
        }

        /// <summary>
        /// 格式化日志消息，支持 {0}, {1}, ... 占位符
        /// </summary>
        private string FormatLogMessage(string message, object[] args)
        {
            // If any argument's ToString throws, the catch returns the unformatted template.
            try
            {
                // 简单的占位符替换
                string result = message;
                // Placeholders are replaced by index from plain text. For example "U={0} I={1}"
                // with (50, 200) gives "U=50 I=200". Braces that match no index are left as they
                // are, instead of throwing as string.Format would.
                for (int i = 0; i < args.Length; i++)
                {
                    // Only the exact "{i}" text matches, so a format such as "{0:F1}" stays in the
                    // output unchanged.
                    result = result.Replace("{" + i + "}", args[i]?.ToString() ?? "null");
                }
                return result;
            }
            catch
            {
                return message;
            }
        }

        #region UI 事件处理

        /// <summary>
        /// All button handlers run on the UI thread, so a slow CometPviClient call blocks the
        /// window until it returns.
        /// </summary>
        private void OnInitialize(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled while the call runs and re-enabled only on failure. On
                // success, the ConnectionStateChanged handler decides the button states.
                _btnInitialize.Enabled = false;
                AppendLog("[操作] 开始初始化 PVI 连接...");

                // The connection parameters are read from the test window fields. The
                // NumericUpDown limits keep the port between 1 and 65535 and the station number
                // between 0 and 255.
                CometPviClient.Initialize(
                    _txtIpAddress.Text,
                    (int)_nudPort.Value,
                    _txtCpuName.Text,
                    (int)_nudSourcePort.Value,
                    (int)_nudStationNumber.Value);
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] 初始化失败：{ex.Message}", Color.Red);
                _btnInitialize.Enabled = true;
            }
        }

        /// <summary>
        /// Exceptions are only logged. Button states are left to the state-change events.
        /// </summary>
        private void OnConnectVariables(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[操作] 开始连接 PVI 变量...");
                CometPviClient.ConnectVariables();
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] 连接变量失败：{ex.Message}", Color.Red);
            }
        }

        private void OnDisconnect(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[操作] 断开连接...");
                CometPviClient.Disconnect();
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] 断开连接失败：{ex.Message}", Color.Red);
            }
        }

        /// <summary>
        /// The "sent" line appears once TurnOn returns without throwing. The X-ray state itself is
        /// reported separately by XRayStateChanged.
        /// </summary>
        private void OnTurnOn(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[操作] 开启高压...");
                CometPviClient.TurnOn();
                AppendLog("[操作] TurnOn 命令已发送");
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] TurnOn 失败：{ex.Message}", Color.Red);
            }
        }

        private void OnTurnOff(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[操作] 关闭高压...");
                CometPviClient.TurnOff();
                AppendLog("[操作] TurnOff 命令已发送");
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] TurnOff 失败：{ex.Message}", Color.Red);
            }
        }

        private void OnSetVoltage(object sender, EventArgs e)
        {
            try
            {
                // The decimal value is narrowed to float. The control allows 0 to 300 with one
                // decimal place.
                float voltage = (float)_nudVoltage.Value;
                // For example, a control value of 120.5 is logged as "120.5 kV".
                AppendLog($"[操作] 设置电压：{voltage} kV");
                CometPviClient.SetVoltage(voltage);
                AppendLog($"[操作] SetVoltage 命令已发送，电压={voltage}kV");
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] SetVoltage 失败：{ex.Message}", Color.Red);
            }
        }

        private void OnSetCurrent(object sender, EventArgs e)
        {
            try
            {
                // The value comes from a NumericUpDown that allows 0 to 5000 with one decimal
                // place, and is narrowed to float.
                float current = (float)_nudCurrent.Value;
                AppendLog($"[操作] 设置电流：{current} μA");
                CometPviClient.SetCurrent(current);
                AppendLog($"[操作] SetCurrent 命令已发送，电流={current}μA");
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] SetCurrent 失败：{ex.Message}", Color.Red);
            }
        }

        private void OnReadVoltage(object sender, EventArgs e)
        {
            try
            {
                // The value only reaches the log. Nothing is pushed to the pipe client.
                float voltage = CometPviClient.ReadVoltage();
                AppendLog($"[读取] 实际电压：{voltage} kV");
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] ReadVoltage 失败：{ex.Message}", Color.Red);
            }
        }

        private void OnReadCurrent(object sender, EventArgs e)
        {
            try
            {
                float current = CometPviClient.ReadCurrent();
                AppendLog($"[读取] 实际电流：{current} μA");
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] ReadCurrent 失败：{ex.Message}", Color.Red);
            }
        }

        private void OnReadSystemStatus(object sender, EventArgs e)
        {
            try
            {
                // One call returns the whole snapshot that the lines below print. Nothing here
                // goes to the pipe.
                CometStatusData status = CometPviClient.ReadSystemStatus();
                AppendLog("========== 系统状态 ==========");
                AppendLog($"  设定电压: {status.SetVoltage} kV | 实际电压: {status.ActualVoltage} kV");
                AppendLog($"  设定电流: {status.SetCurrent} μA | 实际电流: {status.ActualCurrent} μA");
                AppendLog($"  射线状态: {(status.IsXRayOn ? "开启" : "关闭")}");
                AppendLog($"  暖机: {status.WarmUpStatus} | 真空: {status.VacuumStatus}");
                AppendLog($"  训机: {status.StartUpStatus} | 自动定心: {status.AutoCenterStatus}");
                AppendLog($"  灯丝调整: {status.FilamentAdjustStatus}");
                AppendLog($"  连锁: {(status.IsInterlockActive ? "激活" : "未激活")} | 看门狗: {status.WatchdogStatus}");
                AppendLog($"  功率模式: {status.PowerMode} | TXI: {status.TxiStatus}");
                AppendLog("==============================");
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] ReadSystemStatus 失败：{ex.Message}", Color.Red);
            }
        }

        private void OnReadErrors(object sender, EventArgs e)
        {
            try
            {
                // The four error fields are printed through their ToString text, one per line.
                CometErrorData errors = CometPviClient.ReadErrors();
                AppendLog("========== 错误信息 ==========");
                AppendLog($"  系统错误: {errors.SystemError}");
                AppendLog($"  HSG错误: {errors.HSGError}");
                AppendLog($"  管错误: {errors.TubeError}");
                AppendLog($"  管真空错误: {errors.TubeVacError}");
                AppendLog("==============================");
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] ReadErrors 失败：{ex.Message}", Color.Red);
            }
        }

        /// <summary>
        /// The maintenance handlers share one pattern: a yellow start line, the call, a lime line
        /// when it returns and a red line on an exception.
        /// </summary>
        private void OnWarmUp(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[维护] 执行暖机设置...", Color.Yellow);
                CometPviClient.WarmUp();
                AppendLog("[维护] 暖机设置指令已发送", Color.Lime);
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] 暖机设置失败：{ex.Message}", Color.Red);
            }
        }

        private void OnTraining(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[维护] 执行训机设置...", Color.Yellow);
                CometPviClient.Training();
                AppendLog("[维护] 训机设置指令已发送", Color.Lime);
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] 训机设置失败：{ex.Message}", Color.Red);
            }
        }

        private void OnFilamentCalibration(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[维护] 执行灯丝校准...", Color.Yellow);
                CometPviClient.FilamentCalibration();
                AppendLog("[维护] 灯丝校准指令已发送", Color.Lime);
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] 灯丝校准失败：{ex.Message}", Color.Red);
            }
        }

        private void OnAutoCenter(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[维护] 执行全部电压自动定心...", Color.Yellow);
                CometPviClient.AutoCenter();
                AppendLog("[维护] 自动定心指令已发送", Color.Lime);
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] 自动定心失败：{ex.Message}", Color.Red);
            }
        }

        private void OnTxiOn(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[维护] 执行 TXI ON...", Color.Yellow);
                CometPviClient.TxiOn();
                AppendLog("[维护] TXI ON 指令已发送", Color.Lime);
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] TXI ON 失败：{ex.Message}", Color.Red);
            }
        }

        private void OnTxiOff(object sender, EventArgs e)
        {
            try
            {
                AppendLog("[维护] 执行 TXI OFF...", Color.Yellow);
                CometPviClient.TxiOff();
                AppendLog("[维护] TXI OFF 指令已发送", Color.Lime);
            }
            catch (Exception ex)
            {
                AppendLog($"[错误] TXI OFF 失败：{ex.Message}", Color.Red);
            }
        }
        #endregion

        // enable or disable the operation buttons based on the provided flag
        private void SetOperationButtonsEnabled(bool enabled)
        {
            // Covers the fourteen operation buttons. The three connection buttons and force exit
            // are handled elsewhere.
            _btnTurnOn.Enabled = enabled;
            _btnTurnOff.Enabled = enabled;
            _btnSetVoltage.Enabled = enabled;
            _btnSetCurrent.Enabled = enabled;
            _btnReadVoltage.Enabled = enabled;
            _btnReadCurrent.Enabled = enabled;
            _btnReadSystemStatus.Enabled = enabled;
            _btnReadErrors.Enabled = enabled;
            _btnWarmUp.Enabled = enabled;
            _btnTraining.Enabled = enabled;
            _btnFilamentCalibration.Enabled = enabled;
            _btnAutoCenter.Enabled = enabled;
            _btnTxiOn.Enabled = enabled;
            _btnTxiOff.Enabled = enabled;
        }

        /// <summary>
        /// Appends one timestamped, coloured line. A worker thread that calls it waits until the UI
        /// thread has written the line.
        /// </summary>
        private void AppendLog(string message, Color? color = null)
        {
            // Every log line goes through SafeInvoke, so this may be called from any thread.
            SafeInvoke(() =>
            {
                // Local time with milliseconds, for example 14:03:07.250.
                string timestamp = DateTime.Now.ToString("HH:mm:ss.fff");
                string logLine = $"[{timestamp}] {message}\n";

                // The caret moves to the end with nothing selected before the color is set, so the
                // color applies only to the newly appended line.
                _rtbLog.SelectionStart = _rtbLog.TextLength;
                _rtbLog.SelectionLength = 0;
                // Lines logged without a colour use LightGreen, the box's default foreground.
                _rtbLog.SelectionColor = color ?? Color.LightGreen;
                _rtbLog.AppendText(logLine);
                // Keeps the newest line in view.
                _rtbLog.ScrollToCaret();
            });
        }

        /// <summary>
        /// 安全的 UI 跨线程调用
        /// </summary>
        private void SafeInvoke(Action action)
        {
            // After the form is disposed, calls from PVI or pipe threads are dropped silently.
            if (this.IsDisposed) return;

            // On a worker thread the action is sent to the UI thread. On the UI thread it runs
            // inline.
            if (this.InvokeRequired)
            {
                // Invoke blocks the caller until the UI thread runs the action. A form disposed
                // between the check and the call raises ObjectDisposedException, which is
                // swallowed.
                try { this.Invoke(action); }
                catch (ObjectDisposedException) { }
            }
            else
            {
                // Runs at once, with no queuing, when already on the UI thread.
                action();
            }
        }



        // ==================== 窗口事件 ====================

        /// <summary>
        /// 窗口加载时自动隐藏到托盘
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad runs first, so Load subscribers see the usual sequence before the form
            // hides.
            base.OnLoad(e);
            // 首次启动时直接隐藏到托盘
            this.Visible = false;
            // Together with the designer settings, this keeps the window out of the taskbar until
            // a tray action restores it.
            ShowInTaskbar = false;
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// 关闭按钮最小化到托盘
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is cancelled and hidden. Shutdown and Application.Exit pass
            // through unchanged.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Cancelling keeps the form and its timers alive, so pipe service continues while
                // the window is hidden.
                e.Cancel = true;
                this.Hide();
                ShowInTaskbar = false;
                // 1000 ms is the requested balloon timeout.
                _notifyIcon.ShowBalloonTip(1000, "XplorePlane Comet Host", "程序已最小化到系统托盘", ToolTipIcon.Info);
            }
        }

        /// <summary>
        /// 托盘菜单退出
        /// </summary>
        private void OnExitClick(object sender, EventArgs e)
        {
            // The tray Exit item only warns. Closing the form hides it instead. The
            // password-protected force exit leads to ColseForm, the one shown exit path.
            MessageBox.Show("XplorePlane Comet Host does not allow manual exit; it will close along with the shutdown of XplorePlane.\r\nXplorePlane Comet Host不允许手动退出，它会跟随XplorePlane的关闭一并退出。", "XplorePlane Comet Host Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// 强制退出按钮
        /// </summary>
        private void OnForceExitClick(object sender, EventArgs e)
        {
            // The using block disposes the dialog after the check, whatever the result.
            using (var dialog = new ForceExitPasswordDialog())
            {
                var result = dialog.ShowDialog(this);  // 模态运行对话框
                // The dialog must return OK and the password must match before the exit runs. A
                // cancelled dialog does nothing.
                if (result == DialogResult.OK && dialog.EnteredPassword == "<FORCE_EXIT_PASSWORD>")
                {
                    AppendLog("[系统] 强制退出已授权，正在退出... | Force exit authorized, exiting...", Color.Orange);
                    // Passes the button's sender and arguments through. ColseForm does not read
                    // them.
                    ColseForm(sender, e);
                }
                else if (dialog.DialogResult == DialogResult.OK)
                {
                    MessageBox.Show("密码错误，无法退出。\r\nIncorrect password, cannot exit.", "XplorePlane Comet Host", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AppendLog("[警告] 强制退出尝试失败：密码错误 | Force exit attempt failed: wrong password", Color.Red);
                }
            }

        }

        /// <summary>
        /// 实际退出
        /// </summary>
        private void ColseForm(object sender, EventArgs e)
        {
            // 清理资源
            CleanupPipe();

            // 释放 PVI 资源
            try { CometPviClient.Dispose(); } catch { }

            // 释放托盘图标
            if (_notifyIcon != null)
            {
                // Hidden first so the icon leaves the notification area at once.
                _notifyIcon.Visible = false;
                _notifyIcon.Dispose();
                // The field is nulled so that Dispose, which runs later during exit, skips the
                // icon it already released.
                _notifyIcon = null!;
            }

            // 强制关闭（跳过 FormClosing 的隐藏逻辑）
            FormClosing -= OnFormClosing;
            // Closes the open forms and ends the message loop. This form's Dispose then finds
            // _notifyIcon already null.
            Application.Exit();
        }


        /// <summary>
        /// Releases the tray icon and designer components. Pipes and PVI resources are released
        /// only in ColseForm.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tray icon is hidden before disposal, which lets Windows remove it from the
                // notification area at once.
                if (_notifyIcon != null)
                {
                    _notifyIcon.Visible = false;
                    _notifyIcon.Dispose();
                    _notifyIcon = null!;
                }
                if (components != null)
                    components.Dispose();
            }
            // The base call disposes the child controls created in InitializeComponent.
            base.Dispose(disposing);
        }

        // ==================== 窗体初始化 ====================

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XplorePlaneCometHost));
            _mainLayout = new TableLayoutPanel();
            _operationPanel = new Panel();
            _connGroup = new GroupBox();
            _lblIpAddress = new Label();
            _txtIpAddress = new TextBox();
            _lblPort = new Label();
            _nudPort = new NumericUpDown();
            _lblCpuName = new Label();
            _txtCpuName = new TextBox();
            _lblSourcePort = new Label();
            _nudSourcePort = new NumericUpDown();
            _lblStationNumber = new Label();
            _nudStationNumber = new NumericUpDown();
            _btnInitialize = new Button();
            _btnConnectVariables = new Button();
            _btnDisconnect = new Button();
            _lblConnectionState = new Label();
            _lblPviState = new Label();
            _lblHeartbeat = new Label();
            _xrayGroup = new GroupBox();
            _btnTurnOn = new Button();
            _btnTurnOff = new Button();
            _paramGroup = new GroupBox();
            _lblVoltage = new Label();
            _nudVoltage = new NumericUpDown();
            _btnSetVoltage = new Button();
            _lblCurrent = new Label();
            _nudCurrent = new NumericUpDown();
            _btnSetCurrent = new Button();
            _statusGroup = new GroupBox();
            _btnReadVoltage = new Button();
            _btnReadCurrent = new Button();
            _btnReadSystemStatus = new Button();
            _btnReadErrors = new Button();
            _maintGroup = new GroupBox();
            _btnWarmUp = new Button();
            _btnTraining = new Button();
            _btnFilamentCalibration = new Button();
            _btnAutoCenter = new Button();
            _btnTxiOn = new Button();
            _btnTxiOff = new Button();
            _btnForceExit = new Button();
            _logGroup = new GroupBox();
            _rtbLog = new RichTextBox();
            _mainLayout.SuspendLayout();
            _operationPanel.SuspendLayout();
            _connGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_nudPort).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_nudSourcePort).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_nudStationNumber).BeginInit();
            _xrayGroup.SuspendLayout();
            _paramGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_nudVoltage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_nudCurrent).BeginInit();
            _statusGroup.SuspendLayout();
            _maintGroup.SuspendLayout();
            _logGroup.SuspendLayout();
            SuspendLayout();
            // 
            // _mainLayout
            // 
            _mainLayout.ColumnCount = 1;
            _mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _mainLayout.Controls.Add(_operationPanel, 0, 0);
            _mainLayout.Controls.Add(_logGroup, 0, 1);
            _mainLayout.Dock = DockStyle.Fill;
            _mainLayout.Location = new System.Drawing.Point(0, 0);
            _mainLayout.Name = "_mainLayout";
            _mainLayout.Padding = new Padding(8);
            _mainLayout.RowCount = 2;
            _mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 450F));
            _mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainLayout.Size = new System.Drawing.Size(780, 700);
            _mainLayout.TabIndex = 0;
            // 
            // _operationPanel
            // 
            _operationPanel.Controls.Add(_connGroup);
            _operationPanel.Controls.Add(_xrayGroup);
            _operationPanel.Controls.Add(_paramGroup);
            _operationPanel.Controls.Add(_statusGroup);
            _operationPanel.Controls.Add(_maintGroup);
            _operationPanel.Dock = DockStyle.Fill;
            _operationPanel.Location = new System.Drawing.Point(11, 11);
            _operationPanel.Name = "_operationPanel";
            _operationPanel.Size = new System.Drawing.Size(758, 444);
            _operationPanel.TabIndex = 0;
            // 
            // _connGroup
            // 
            _connGroup.Controls.Add(_lblIpAddress);
            _connGroup.Controls.Add(_txtIpAddress);
            _connGroup.Controls.Add(_lblPort);
            _connGroup.Controls.Add(_nudPort);
            _connGroup.Controls.Add(_lblCpuName);
            _connGroup.Controls.Add(_txtCpuName);
            _connGroup.Controls.Add(_lblSourcePort);
            _connGroup.Controls.Add(_nudSourcePort);
            _connGroup.Controls.Add(_lblStationNumber);
            _connGroup.Controls.Add(_nudStationNumber);
            _connGroup.Controls.Add(_btnInitialize);
            _connGroup.Controls.Add(_btnConnectVariables);
            _connGroup.Controls.Add(_btnDisconnect);
            _connGroup.Controls.Add(_lblConnectionState);
            _connGroup.Controls.Add(_lblPviState);
            _connGroup.Controls.Add(_lblHeartbeat);
            _connGroup.Location = new System.Drawing.Point(0, 0);
            _connGroup.Name = "_connGroup";
            _connGroup.Size = new System.Drawing.Size(750, 100);
            _connGroup.TabIndex = 0;
            _connGroup.TabStop = false;
            _connGroup.Text = "连接参数";
            // 
            // _lblIpAddress
            // 
            _lblIpAddress.AutoSize = true;
            _lblIpAddress.Location = new System.Drawing.Point(10, 25);
            _lblIpAddress.Name = "_lblIpAddress";
            _lblIpAddress.Size = new System.Drawing.Size(85, 21);
            _lblIpAddress.TabIndex = 0;
            _lblIpAddress.Text = "IP地址:";
            // 
            // _txtIpAddress
            // 
            _txtIpAddress.Location = new System.Drawing.Point(70, 22);
            _txtIpAddress.Name = "_txtIpAddress";
            _txtIpAddress.Size = new System.Drawing.Size(120, 31);
            _txtIpAddress.TabIndex = 1;
            _txtIpAddress.Text = "192.168.12.10";
            // 
            // _lblPort
            // 
            _lblPort.AutoSize = true;
            _lblPort.Location = new System.Drawing.Point(200, 25);
            _lblPort.Name = "_lblPort";
            _lblPort.Size = new System.Drawing.Size(63, 21);
            _lblPort.TabIndex = 2;
            _lblPort.Text = "端口:";
            // 
            // _nudPort
            // 
            _nudPort.Location = new System.Drawing.Point(240, 22);
            _nudPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            _nudPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            _nudPort.Name = "_nudPort";
            _nudPort.Size = new System.Drawing.Size(70, 31);
            _nudPort.TabIndex = 3;
            _nudPort.Value = new decimal(new int[] { 11159, 0, 0, 0 });
            // 
            // _lblCpuName
            // 
            _lblCpuName.AutoSize = true;
            _lblCpuName.Location = new System.Drawing.Point(320, 25);
            _lblCpuName.Name = "_lblCpuName";
            _lblCpuName.Size = new System.Drawing.Size(96, 21);
            _lblCpuName.TabIndex = 4;
            _lblCpuName.Text = "CPU名称:";
            // 
            // _txtCpuName
            // 
            _txtCpuName.Location = new System.Drawing.Point(390, 22);
            _txtCpuName.Name = "_txtCpuName";
            _txtCpuName.Size = new System.Drawing.Size(80, 31);
            _txtCpuName.TabIndex = 5;
            _txtCpuName.Text = "cpu";
            // 
            // _lblSourcePort
            // 
            _lblSourcePort.AutoSize = true;
            _lblSourcePort.Location = new System.Drawing.Point(480, 25);
            _lblSourcePort.Name = "_lblSourcePort";
            _lblSourcePort.Size = new System.Drawing.Size(84, 21);
            _lblSourcePort.TabIndex = 6;
            _lblSourcePort.Text = "源端口:";
            // 
            // _nudSourcePort
            // 
            _nudSourcePort.Location = new System.Drawing.Point(540, 22);
            _nudSourcePort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            _nudSourcePort.Name = "_nudSourcePort";
            _nudSourcePort.Size = new System.Drawing.Size(70, 31);
            _nudSourcePort.TabIndex = 7;
            _nudSourcePort.Value = new decimal(new int[] { 11, 0, 0, 0 });
            // 
            // _lblStationNumber
            // 
            _lblStationNumber.AutoSize = true;
            _lblStationNumber.Location = new System.Drawing.Point(620, 25);
            _lblStationNumber.Name = "_lblStationNumber";
            _lblStationNumber.Size = new System.Drawing.Size(63, 21);
            _lblStationNumber.TabIndex = 8;
            _lblStationNumber.Text = "站号:";
            // 
            // _nudStationNumber
            // 
            _nudStationNumber.Location = new System.Drawing.Point(660, 22);
            _nudStationNumber.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            _nudStationNumber.Name = "_nudStationNumber";
            _nudStationNumber.Size = new System.Drawing.Size(60, 31);
            _nudStationNumber.TabIndex = 9;
            _nudStationNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // _btnInitialize
            // 
            _btnInitialize.Location = new System.Drawing.Point(10, 58);
            _btnInitialize.Name = "_btnInitialize";
            _btnInitialize.Size = new System.Drawing.Size(120, 28);
            _btnInitialize.TabIndex = 10;
            _btnInitialize.Text = "初始化连接";
            _btnInitialize.Click += OnInitialize;
            // 
            // _btnConnectVariables
            // 
            _btnConnectVariables.Enabled = false;
            _btnConnectVariables.Location = new System.Drawing.Point(140, 58);
            _btnConnectVariables.Name = "_btnConnectVariables";
            _btnConnectVariables.Size = new System.Drawing.Size(100, 28);
            _btnConnectVariables.TabIndex = 11;
            _btnConnectVariables.Text = "连接变量";
            _btnConnectVariables.Click += OnConnectVariables;
            // 
            // _btnDisconnect
            // 
            _btnDisconnect.Enabled = false;
            _btnDisconnect.Location = new System.Drawing.Point(250, 58);
            _btnDisconnect.Name = "_btnDisconnect";
            _btnDisconnect.Size = new System.Drawing.Size(100, 28);
            _btnDisconnect.TabIndex = 12;
            _btnDisconnect.Text = "断开连接";
            _btnDisconnect.Click += OnDisconnect;
            // 
            // _lblConnectionState
            // 
            _lblConnectionState.ForeColor = Color.Red;
            _lblConnectionState.Location = new System.Drawing.Point(370, 63);
            _lblConnectionState.Name = "_lblConnectionState";
            _lblConnectionState.Size = new System.Drawing.Size(174, 23);
            _lblConnectionState.TabIndex = 13;
            _lblConnectionState.Text = "状态: 未连接";
            // 
            // _lblPviState
            // 
            _lblPviState.AutoSize = true;
            _lblPviState.ForeColor = Color.Gray;
            _lblPviState.Location = new System.Drawing.Point(575, 63);
            _lblPviState.Name = "_lblPviState";
            _lblPviState.Size = new System.Drawing.Size(73, 21);
            _lblPviState.TabIndex = 13;
            _lblPviState.Text = "未连接";
            // 
            // _lblHeartbeat
            // 
            _lblHeartbeat.Font = new Font("Segoe UI", 12F);
            _lblHeartbeat.ForeColor = Color.Gray;
            _lblHeartbeat.Location = new System.Drawing.Point(720, 58);
            _lblHeartbeat.Name = "_lblHeartbeat";
            _lblHeartbeat.Size = new System.Drawing.Size(24, 24);
            _lblHeartbeat.TabIndex = 15;
            _lblHeartbeat.Text = "●";
            // 
            // _xrayGroup
            // 
            _xrayGroup.Controls.Add(_btnTurnOn);
            _xrayGroup.Controls.Add(_btnTurnOff);
            _xrayGroup.Location = new System.Drawing.Point(0, 105);
            _xrayGroup.Name = "_xrayGroup";
            _xrayGroup.Size = new System.Drawing.Size(750, 65);
            _xrayGroup.TabIndex = 1;
            _xrayGroup.TabStop = false;
            _xrayGroup.Text = "射线控制";
            // 
            // _btnTurnOn
            // 
            _btnTurnOn.Enabled = false;
            _btnTurnOn.Location = new System.Drawing.Point(10, 25);
            _btnTurnOn.Name = "_btnTurnOn";
            _btnTurnOn.Size = new System.Drawing.Size(150, 28);
            _btnTurnOn.TabIndex = 0;
            _btnTurnOn.Text = "开启高压 (TurnOn)";
            _btnTurnOn.Click += OnTurnOn;
            // 
            // _btnTurnOff
            // 
            _btnTurnOff.Enabled = false;
            _btnTurnOff.Location = new System.Drawing.Point(170, 25);
            _btnTurnOff.Name = "_btnTurnOff";
            _btnTurnOff.Size = new System.Drawing.Size(150, 28);
            _btnTurnOff.TabIndex = 1;
            _btnTurnOff.Text = "关闭高压 (TurnOff)";
            _btnTurnOff.Click += OnTurnOff;
            // 
            // _paramGroup
            // 
            _paramGroup.Controls.Add(_lblVoltage);
            _paramGroup.Controls.Add(_nudVoltage);
            _paramGroup.Controls.Add(_btnSetVoltage);
            _paramGroup.Controls.Add(_lblCurrent);
            _paramGroup.Controls.Add(_nudCurrent);
            _paramGroup.Controls.Add(_btnSetCurrent);
            _paramGroup.Location = new System.Drawing.Point(0, 175);
            _paramGroup.Name = "_paramGroup";
            _paramGroup.Size = new System.Drawing.Size(750, 65);
            _paramGroup.TabIndex = 2;
            _paramGroup.TabStop = false;
            _paramGroup.Text = "参数设置";
            // 
            // _lblVoltage
            // 
            _lblVoltage.AutoSize = true;
            _lblVoltage.Location = new System.Drawing.Point(10, 28);
            _lblVoltage.Name = "_lblVoltage";
            _lblVoltage.Size = new System.Drawing.Size(107, 21);
            _lblVoltage.TabIndex = 0;
            _lblVoltage.Text = "电压(kV):";
            // 
            // _nudVoltage
            // 
            _nudVoltage.DecimalPlaces = 1;
            _nudVoltage.Location = new System.Drawing.Point(80, 25);
            _nudVoltage.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            _nudVoltage.Name = "_nudVoltage";
            _nudVoltage.Size = new System.Drawing.Size(80, 31);
            _nudVoltage.TabIndex = 1;
            // 
            // _btnSetVoltage
            // 
            _btnSetVoltage.Enabled = false;
            _btnSetVoltage.Location = new System.Drawing.Point(170, 23);
            _btnSetVoltage.Name = "_btnSetVoltage";
            _btnSetVoltage.Size = new System.Drawing.Size(90, 28);
            _btnSetVoltage.TabIndex = 2;
            _btnSetVoltage.Text = "设置电压";
            _btnSetVoltage.Click += OnSetVoltage;
            // 
            // _lblCurrent
            // 
            _lblCurrent.AutoSize = true;
            _lblCurrent.Location = new System.Drawing.Point(280, 28);
            _lblCurrent.Name = "_lblCurrent";
            _lblCurrent.Size = new System.Drawing.Size(117, 21);
            _lblCurrent.TabIndex = 3;
            _lblCurrent.Text = "电流(μA):";
            // 
            // _nudCurrent
            // 
            _nudCurrent.DecimalPlaces = 1;
            _nudCurrent.Location = new System.Drawing.Point(350, 25);
            _nudCurrent.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            _nudCurrent.Name = "_nudCurrent";
            _nudCurrent.Size = new System.Drawing.Size(80, 31);
            _nudCurrent.TabIndex = 4;
            // 
            // _btnSetCurrent
            // 
            _btnSetCurrent.Enabled = false;
            _btnSetCurrent.Location = new System.Drawing.Point(440, 23);
            _btnSetCurrent.Name = "_btnSetCurrent";
            _btnSetCurrent.Size = new System.Drawing.Size(90, 28);
            _btnSetCurrent.TabIndex = 5;
            _btnSetCurrent.Text = "设置电流";
            _btnSetCurrent.Click += OnSetCurrent;
            // 
            // _statusGroup
            // 
            _statusGroup.Controls.Add(_btnReadVoltage);
            _statusGroup.Controls.Add(_btnReadCurrent);
            _statusGroup.Controls.Add(_btnReadSystemStatus);
            _statusGroup.Controls.Add(_btnReadErrors);
            _statusGroup.Location = new System.Drawing.Point(0, 245);
            _statusGroup.Name = "_statusGroup";
            _statusGroup.Size = new System.Drawing.Size(750, 64);
            _statusGroup.TabIndex = 3;
            _statusGroup.TabStop = false;
            _statusGroup.Text = "状态读取";
            // 
            // _btnReadVoltage
            // 
            _btnReadVoltage.Enabled = false;
            _btnReadVoltage.Location = new System.Drawing.Point(10, 25);
            _btnReadVoltage.Name = "_btnReadVoltage";
            _btnReadVoltage.Size = new System.Drawing.Size(100, 28);
            _btnReadVoltage.TabIndex = 0;
            _btnReadVoltage.Text = "读取电压";
            _btnReadVoltage.Click += OnReadVoltage;
            // 
            // _btnReadCurrent
            // 
            _btnReadCurrent.Enabled = false;
            _btnReadCurrent.Location = new System.Drawing.Point(120, 25);
            _btnReadCurrent.Name = "_btnReadCurrent";
            _btnReadCurrent.Size = new System.Drawing.Size(100, 28);
            _btnReadCurrent.TabIndex = 1;
            _btnReadCurrent.Text = "读取电流";
            _btnReadCurrent.Click += OnReadCurrent;
            // 
            // _btnReadSystemStatus
            // 
            _btnReadSystemStatus.Enabled = false;
            _btnReadSystemStatus.Location = new System.Drawing.Point(230, 25);
            _btnReadSystemStatus.Name = "_btnReadSystemStatus";
            _btnReadSystemStatus.Size = new System.Drawing.Size(120, 28);
            _btnReadSystemStatus.TabIndex = 2;
            _btnReadSystemStatus.Text = "读取系统状态";
            _btnReadSystemStatus.Click += OnReadSystemStatus;
            // 
            // _btnReadErrors
            // 
            _btnReadErrors.Enabled = false;
            _btnReadErrors.Location = new System.Drawing.Point(360, 25);
            _btnReadErrors.Name = "_btnReadErrors";
            _btnReadErrors.Size = new System.Drawing.Size(120, 28);
            _btnReadErrors.TabIndex = 3;
            _btnReadErrors.Text = "读取错误信息";
            _btnReadErrors.Click += OnReadErrors;
            // 
            // _maintGroup
            // 
            _maintGroup.Controls.Add(_btnWarmUp);
            _maintGroup.Controls.Add(_btnTraining);
            _maintGroup.Controls.Add(_btnFilamentCalibration);
            _maintGroup.Controls.Add(_btnAutoCenter);
            _maintGroup.Controls.Add(_btnTxiOn);
            _maintGroup.Controls.Add(_btnTxiOff);
            _maintGroup.Controls.Add(_btnForceExit);
            _maintGroup.Location = new System.Drawing.Point(0, 317);
            _maintGroup.Name = "_maintGroup";
            _maintGroup.Size = new System.Drawing.Size(750, 76);
            _maintGroup.TabIndex = 4;
            _maintGroup.TabStop = false;
            _maintGroup.Text = "维护操作";
            // 
            // _btnWarmUp
            // 
            _btnWarmUp.Enabled = false;
            _btnWarmUp.Location = new System.Drawing.Point(10, 25);
            _btnWarmUp.Name = "_btnWarmUp";
            _btnWarmUp.Size = new System.Drawing.Size(100, 28);
            _btnWarmUp.TabIndex = 0;
            _btnWarmUp.Text = "暖机设置";
            _btnWarmUp.Click += OnWarmUp;
            // 
            // _btnTraining
            // 
            _btnTraining.Enabled = false;
            _btnTraining.Location = new System.Drawing.Point(120, 25);
            _btnTraining.Name = "_btnTraining";
            _btnTraining.Size = new System.Drawing.Size(100, 28);
            _btnTraining.TabIndex = 1;
            _btnTraining.Text = "训机设置";
            _btnTraining.Click += OnTraining;
            // 
            // _btnFilamentCalibration
            // 
            _btnFilamentCalibration.Enabled = false;
            _btnFilamentCalibration.Location = new System.Drawing.Point(230, 25);
            _btnFilamentCalibration.Name = "_btnFilamentCalibration";
            _btnFilamentCalibration.Size = new System.Drawing.Size(100, 28);
            _btnFilamentCalibration.TabIndex = 2;
            _btnFilamentCalibration.Text = "灯丝校准";
            _btnFilamentCalibration.Click += OnFilamentCalibration;
            // 
            // _btnAutoCenter
            // 
            _btnAutoCenter.Enabled = false;
            _btnAutoCenter.Location = new System.Drawing.Point(340, 25);
            _btnAutoCenter.Name = "_btnAutoCenter";
            _btnAutoCenter.Size = new System.Drawing.Size(100, 28);
            _btnAutoCenter.TabIndex = 3;
            _btnAutoCenter.Text = "自动定心";
            _btnAutoCenter.Click += OnAutoCenter;
            // 
            // _btnTxiOn
            // 
            _btnTxiOn.Enabled = false;
            _btnTxiOn.Location = new System.Drawing.Point(450, 25);
            _btnTxiOn.Name = "_btnTxiOn";
            _btnTxiOn.Size = new System.Drawing.Size(100, 28);
            _btnTxiOn.TabIndex = 4;
            _btnTxiOn.Text = "TXI ON";
            _btnTxiOn.Click += OnTxiOn;
            // 
            // _btnTxiOff
            // 
            _btnTxiOff.Enabled = false;
            _btnTxiOff.Location = new System.Drawing.Point(560, 25);
            _btnTxiOff.Name = "_btnTxiOff";
            _btnTxiOff.Size = new System.Drawing.Size(100, 28);
            _btnTxiOff.TabIndex = 5;
            _btnTxiOff.Text = "TXI OFF";
            _btnTxiOff.Click += OnTxiOff;
            // 
            // _btnForceExit
            // 
            _btnForceExit.BackColor = Color.DarkRed;
            _btnForceExit.ForeColor = Color.White;
            _btnForceExit.Location = new System.Drawing.Point(670, 25);
            _btnForceExit.Name = "_btnForceExit";
            _btnForceExit.Size = new System.Drawing.Size(75, 28);
            _btnForceExit.TabIndex = 6;
            _btnForceExit.Text = "强制退出";
            _btnForceExit.UseVisualStyleBackColor = false;
            _btnForceExit.Click += OnForceExitClick;
            // 
            // _logGroup
            // 
            _logGroup.Controls.Add(_rtbLog);
            _logGroup.Dock = DockStyle.Fill;
            _logGroup.Location = new System.Drawing.Point(11, 461);
            _logGroup.Name = "_logGroup";
            _logGroup.Size = new System.Drawing.Size(758, 228);
            _logGroup.TabIndex = 1;
            _logGroup.TabStop = false;
            _logGroup.Text = "日志输出";
            // 
            // _rtbLog
            // 
            _rtbLog.BackColor = Color.FromArgb(30, 30, 30);
            _rtbLog.Dock = DockStyle.Fill;
            _rtbLog.Font = new Font("Consolas", 9F);
            _rtbLog.ForeColor = Color.LightGreen;
            _rtbLog.Location = new System.Drawing.Point(3, 27);
            _rtbLog.Name = "_rtbLog";
            _rtbLog.ReadOnly = true;
            _rtbLog.Size = new System.Drawing.Size(752, 198);
            _rtbLog.TabIndex = 0;
            _rtbLog.Text = "";
            // 
            // XplorePlaneCometHost
            // 
            ClientSize = new System.Drawing.Size(780, 700);
            Controls.Add(_mainLayout);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MinimumSize = new System.Drawing.Size(780, 600);
            Name = "XplorePlaneCometHost";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "XplorePlane Comet Host";
            WindowState = FormWindowState.Minimized;
            FormClosing += OnFormClosing;
            _mainLayout.ResumeLayout(false);
            _operationPanel.ResumeLayout(false);
            _connGroup.ResumeLayout(false);
            _connGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_nudPort).EndInit();
            ((System.ComponentModel.ISupportInitialize)_nudSourcePort).EndInit();
            ((System.ComponentModel.ISupportInitialize)_nudStationNumber).EndInit();
            _xrayGroup.ResumeLayout(false);
            _paramGroup.ResumeLayout(false);
            _paramGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_nudVoltage).EndInit();
            ((System.ComponentModel.ISupportInitialize)_nudCurrent).EndInit();
            _statusGroup.ResumeLayout(false);
            _maintGroup.ResumeLayout(false);
            _logGroup.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
