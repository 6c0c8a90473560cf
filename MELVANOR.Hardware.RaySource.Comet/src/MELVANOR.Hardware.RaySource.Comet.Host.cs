using System;
using VALVINOR.AN.PviServices;

namespace MELVANOR.Hardware.RaySource.Comet
{
    /// <summary>
    /// Comet PVI 连接管理器，负责与射线源控制器的 PVI 通讯。
    /// 采用事件驱动架构：通过 PVI Variable 的 ValueChanged 事件实时接收反馈，
    /// 无需轮询。
    /// <para>
    /// 架构说明：<br/>
    /// - Service/CPU 层管理 PVI 连接生命周期（连接、断开）<br/>
    /// - Variable 层绑定具体数据点（电压/电流/状态/告警），采用观察者模式<br/>
    /// - 反馈类变量通过 ValueChanged 事件自动推送，控制类变量通过 API 调用下发指令
    /// </para>
    /// <para>
    /// 线程安全说明：<br/>
    /// PVI 回调运行在线程池线程上，需注意 UI 线程调用时的跨线程访问。
    /// </para>
    /// </summary>
    /// <example>
    /// 正确的连接调用链：
    /// <code>
    ///   CometPviClient.Initialize(ipAddress, 11159, "CPU1", 11160, 0); // 发起连接
    ///   // 等待 ConnectionStateChanged 事件或 IsConnected == true
    ///   CometPviClient.ConnectVariables();   // 创建并绑定所有 PVI 变量
    ///   CometPviClient.TurnOn();             // 设置管电压后启动高压
    /// </code>
    /// </example>
    public static class CometPviClient
    {
        // ==================== 日志 ====================

        private static Action<CometLogLevel, string, object[]>? _logger;

        /// <summary>
        /// 设置日志记录器（由外部项目注入）
        /// </summary>
        public static void SetLogger(Action<CometLogLevel, string, object[]>? logger)
        {
            // Passing null turns logging off.
            _logger = logger;
        }

        /// <summary>
        /// 日志记录辅助方法
        /// </summary>
        private static void Log(CometLogLevel level, string message, params object[] args)
        {
            // When no logger is set, the call does nothing. The arguments are passed unformatted
            // for the injected logger to format.
            _logger?.Invoke(level, message, args);
        }

        // ==================== PVI 连接管理 ====================

        #region PVI 连接管理

        /// <summary>
        /// PVI Service 实例，代表 PVI 系统服务，是所有 PVI 对象的根节点。
        /// 负责管理 PVI 运行时的生命周期。
        /// </summary>
        private static Service? _service;

        /// <summary>
        /// PVI CPU 实例，代表射线源控制器（可编程逻辑控制器）。
        /// 通过此对象连接远程 PLC 上的变量。
        /// </summary>
        private static Cpu? _cpu;

        /// <summary>
        /// 射线源控制器 IP 地址。
        /// </summary>
        private static string? _ipAddress;

        /// <summary>
        /// 射线源控制器 PVI 通信端口。
        /// </summary>
        private static int _port; // 端口

        /// <summary>
        /// PLC CPU 逻辑节点名称（如 "CPU1"），与 PVI 网络中的 CPU 标识对应。
        /// </summary>
        private static string? _cpuName;

        /// <summary>
        /// 本机源端口号。
        /// </summary>
        private static int _sourcePort; // 源端口

        /// <summary>
        /// PVI 源站节点编号。
        /// </summary>
        private static int _stationNumber; // 站号

        /// <summary>标记 PVI Service 和 CPU 是否已连接成功（回调链完成）</summary>
        private static bool _isConnected;

        /// <summary>标记所有 PVI Variable 是否已创建、激活并绑定事件</summary>
        private static bool _isVariablesConnected;

        #endregion

        #region PVI 变量

        // ==================== PVI 变量 ====================

        #region PVI 变量

        // -------- 控制/设定变量 (PLC_PRG) --------
        private static Variable? _varKVS;       // 管电压设定
        private static Variable? _varMAS;       // 管电流设定
        private static Variable? _varXonS;      // 射线开启命令
        private static Variable? _varXoffS;     // 射线关闭命令
        private static Variable? _varWarmUpS;   // 暖机命令
        private static Variable? _varVaconS;    // 真空命令（Vacon）
        private static Variable? _varStartUpS;  // 启动命令
        private static Variable? _varCurrentKVAutoCenter; // 当前电压自动定心命令
        private static Variable? _varALLKVCenter;         // 全定心命令
        private static Variable? _varFilamentAdjust;      // 灯丝校准命令
        private static Variable? _varPowerModeS;          // 功率模式设定
        private static Variable? _varTxiOpenS;            // TXI 开启命令
        private static Variable? _varTxiCloseS;           // TXI 关闭命令

        // -------- 反馈/状态变量 (PLC_PRG) --------
        private static Variable? _varKVR;               // 管电压实际值反馈
        private static Variable? _varMAR;               // 管电流实际值反馈
        private static Variable? _varXonR;              // 射线开启状态反馈
        private static Variable? _varWarmUpR;           // 暖机状态反馈
        private static Variable? _varVaconR;            // 真空状态反馈
        private static Variable? _varVaconRV;           // 真空值 mbar 反馈
        private static Variable? _varStartUpR;          // 启动状态反馈
        private static Variable? _varAutoCenterR;       // 自动定心状态反馈
        private static Variable? _varFilamentAdjustR;   // 灯丝校准状态反馈
        private static Variable? _varInterLockR;        // 源联锁反馈
        private static Variable? _varWatchingDog;       // 看门狗状态
        private static Variable? _varPowerModeR;        // 功率模式反馈
        private static Variable? _varTxiR;              // TXI 状态反馈

        // -------- 错误/告警变量 (PLC_PRG) --------
        private static Variable? _sysErrR;      // 系统错误读取
        private static Variable? _sysErrS;      // 系统错误确认
        private static Variable? _HSGErrR;      // 高压发生器错误读取
        private static Variable? _HSGErrS;      // 高压发生器错误确认
        private static Variable? _tubeErrR;     // 射线管错误读取
        private static Variable? _tubeErrS;     // 射线管错误确认
        private static Variable? _tubeACErrR;   // 真空错误读取
        private static Variable? _tubeACErrS;   // 真空错误确认

        #endregion

        // -------- 数值缓存 --------
        // 数值格式化：float 类型，保留 2 位小数

        /// <summary>实际电压缓存（从 PLC 反馈读取，保留 2 位小数）</summary>
        private static float _actualVoltage;

        /// <summary>实际电流缓存（从 PLC 反馈读取，保留 2 位小数）</summary>
        private static float _actualCurrent;

        /// <summary>目标电压缓存（记录最后一次下发的设定值）</summary>
        private static float _setVoltage;

        /// <summary>目标电流缓存（记录最后一次下发的设定值）</summary>
        private static float _setCurrent;

        /// <summary>射线开启状态缓存</summary>
        private static bool _isXRayOn;

        /// <summary>联锁状态缓存</summary>
        private static bool _isInterlockActive;

        /// <summary>当前 PVI 连接状态</summary>
        private static PviConnectionState _currentConnectionState = PviConnectionState.Disconnected;

        // 状态码原始值缓存（API 层不做映射，由调用端映射）

        /// <summary>暖机状态原始码缓存（"0".."3","33"）</summary>
        private static string _warmUpCode = "0";

        /// <summary>真空状态原始码缓存（"0","1","2","22","30","40"）</summary>
        private static string _vacuumCode = "0";

        /// <summary>训机状态原始码缓存（"0".."3"）</summary>
        private static string _startUpCode = "0";

        /// <summary>自动定心状态原始码缓存（"0".."3"）</summary>
        private static string _autoCenterCode = "0";

        /// <summary>灯丝校准状态原始码缓存（"0".."3","33"）</summary>
        private static string _filamentAdjustCode = "0";

        /// <summary>看门狗状态缓存（PLC 直接返回字符串）</summary>
        private static string _watchdogStatus = "";

        /// <summary>功率模式原始码缓存（"1"/"2"/""）</summary>
        private static string _powerModeCode = "";

        /// <summary>TXI 状态原始码缓存（"True"/"False"）</summary>
        private static string _txiCode = "False";

        #endregion

        // ==================== 公开事件 ====================

        #region 公开事件

        /// <summary>
        /// 当射线源状态数据发生变化时触发。
        /// 包含电压/电流、射线状态、暖机/真空/训机/定心等全部系统状态。
        /// </summary>
        public static event EventHandler<CometStatusData>? StatusChanged;

        /// <summary>
        /// 当射线开启状态发生变化时触发。
        /// true = 射线已开启，false = 射线已关闭。
        /// 对应 PLC 变量 <c>PLC_stat.bo_Xray_on</c>。
        /// </summary>
        public static event EventHandler<bool>? XRayStateChanged;

        /// <summary>
        /// 当发生错误时触发。
        /// 包含连接失败、操作异常等情况的错误信息描述。
        /// </summary>
        public static event EventHandler<string>? ErrorOccurred;

        /// <summary>
        /// 当 PVI 连接状态发生变化时触发（连接/断开/变量已连接）。
        /// </summary>
        public static event EventHandler<PviConnectionState>? ConnectionStateChanged;

        #endregion

        // ==================== 连接状态属性 ====================

        #region 连接状态属性

        /// <summary>
        /// 获取当前 PVI CPU 是否已成功连接到射线源控制器。
        /// true 表示 PVI Service + CPU 回调链已完成，可安全操作变量。
        /// </summary>
        public static bool IsConnected
        {
            get { return _isConnected; }
        }

        /// <summary>
        /// 获取所有 PVI Variable 是否已创建、激活并绑定 ValueChanged 事件。
        /// true 表示可以安全调用暖机、训机、射线控制等操作。
        /// </summary>
        public static bool IsVariablesConnected
        {
            get { return _isVariablesConnected; }
        }

        /// <summary>
        /// 获取当前 PVI 连接状态枚举值。
        /// </summary>
        public static PviConnectionState CurrentConnectionState
        {
            get { return _currentConnectionState; }
        }

        #endregion

        // ==================== PVI 连接与活动 ====================

        #region PVI 连接与活动

        /// <summary>
        /// 初始化 PVI 连接（发起异步连接），连接成功后会通过事件通知。
        /// <para>
        /// 连接成功后需调用 <see cref="ConnectVariables"/> 创建和绑定变量回调。
        /// </para>
        /// <para>
        /// PVI 回调链顺序：Service_Connected → Cpu_Connected
        /// 必须等全部回调完成后才能安全操作变量。
        /// </para>
        /// </summary>
        /// <param name="ipAddress">射线源控制器 IP 地址</param>
        /// <param name="port">PLC PVI 通信端口（如 11159）</param>
        /// <param name="cpuName">PLC CPU 名称（如 "CPU1"）</param>
        /// <param name="sourcePort">本机源端口号（如 11160）</param>
        /// <param name="stationNumber">源站站号（如 0）</param>
        /// <exception cref="Exception">PVI 连接初始化时发生异常时重新抛出</exception>
        public static void Initialize(string ipAddress, int port, string cpuName, int sourcePort, int stationNumber)
        {
            _ipAddress = ipAddress;
            _port = port;
            _cpuName = cpuName;
            _sourcePort = sourcePort;
            _stationNumber = stationNumber;

            Log(CometLogLevel.Info, $"开始初始化 Comet PVI 连接，IP={ipAddress}, Port={port}, CPU={cpuName}");

            try
            {
                // The Service is created and its handlers are attached only once. Repeated
                // Initialize calls reuse it and call Connect again without adding duplicate
                // handlers.
                if (_service == null)
                {
                    _service = new Service("service"); // "service" 是 PVI 系統服務的节点名称
                    _service.Connected += Service_Connected; // 订阅 PVI 系统服务连接成功事件
                    _service.Error += Service_Error;       // 订阅 PVI 系统服务错误事件
                }

                _service.Connect();// 发起 PVI 系统服务连接（异步）
                Log(CometLogLevel.Info, "PVI Service.Connect() 已调用，等待回调链完成");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "PVI 连接初始化异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"PVI 连接初始化异常：{ex.Message}");
                // The exception is reported through ErrorOccurred and the log, then rethrown to
                // the caller.
                throw;
            }
        }

        /// <summary>
        /// PVI Service 连接成功后的回调。
        /// 此时 Service 已在线，开始创建 CPU 对象并建立具体的 PLC 物理连接。
        /// </summary>
        private static void Service_Connected(object? sender, PviEventArgs e)
        {
            Log(CometLogLevel.Info, "PVI Service 连接成功，开始创建 CPU 对象");
            try
            {
                // The CPU object is created and configured only once. A later Initialize call with
                // a different IP address, port or station updates the fields, but the existing CPU
                // keeps its original connection settings and is simply connected again.
                if (_cpu == null)
                {
                    _cpu = new Cpu(_service, _cpuName);
                    // 订阅 CPU 连接成功事件
                    _cpu.Connected += Cpu_Connected;

                    // 配置 CPU 连接参数（此步骤在 PLC 物理连接前完成）
                    _cpu.Connection.DeviceType = DeviceType.TcpIp; // 使用 TCP/IP 方式连接 PLC
                    _cpu.Connection.TcpIp.DestinationIpAddress = _ipAddress; // 设置射线源控制器 IP 地址
                    // Both ports are narrowed to short. Values above 32767 do not fit and wrap in
                    // an unchecked cast. 11159 and 11160 fit.
                    _cpu.Connection.TcpIp.DestinationPort = (short)_port; // 设置射线源控制器 PVI 目标端口
                    _cpu.Connection.TcpIp.SourcePort = (short)_sourcePort;  // 设置本机源端口号
                    // The station number is narrowed to byte, so only 0..255 is kept unchanged.
                    _cpu.Connection.TcpIp.SourceStation = (byte)_stationNumber; // 设置本机源站节点编号
                }

                _cpu.Connect(); // 发起 CPU 物理连接（异步）
                Log(CometLogLevel.Info, $"CPU.Connect() 已调用，目标地址：{_ipAddress}:{_port}");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "创建 CPU 对象异常：{0}", ex.Message);
                // This runs inside a PVI callback, so nothing is rethrown. The failure surfaces
                // only through the log and ErrorOccurred, and IsConnected stays false.
                ErrorOccurred?.Invoke(null, $"创建 CPU 对象异常：{ex.Message}");
            }
        }

        /// <summary>
        /// PVI CPU 连接成功后的回调。
        /// 此时 PLC CPU 物理连接已建立，读取 PLC 日期时间后设置连接标志为 true。
        /// </summary>
        private static void Cpu_Connected(object? sender, PviEventArgs e)
        {
            try
            {
                // ReadDateTime is called before the flag is set. If it throws, _isConnected stays
                // false and no event is raised. The exception is only logged.
                _cpu.ReadDateTime();// 读取 PLC 日期时间以确认连接成功
                _isConnected = true;  // 标记连接成功，此时 IsConnected == true
                Log(CometLogLevel.Info, "CPU 连接成功，PVI 回调链完成");
                // This raises ServiceConnected even though the CPU is now connected as well.
                // Cpu_Connected is the point where the whole Service → CPU chain has finished.
                ConnectionStateChanged?.Invoke(null, PviConnectionState.ServiceConnected);
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "CPU 连接确认异常：{0}", ex.Message);
            }
        }

        /// <summary>
        /// PVI Service 错误回调。读取 PVI 错误码并转换为可读文本后上报。
        /// </summary>
        private static void Service_Error(object? sender, PviEventArgs e)
        {
            // An error callback with code 0 is ignored. Only nonzero codes are turned into text
            // and reported.
            int errorCode = _service.ErrorCode;
            if (errorCode != 0)
            {
                string errorText = _service.GetErrorText(errorCode);
                Log(CometLogLevel.Error, $"PVI Service 错误，错误码：{errorCode}，错误信息：{errorText}");
                ErrorOccurred?.Invoke(null, $"PVI Service 错误[{errorCode}]：{errorText}");
            }
        }

        /// <summary>
        /// 连接 PVI 变量，在 PVI CPU 已连接的情况下创建并激活所有 PVI Variable 对象，
        /// 并绑定 ValueChanged 事件回调。所有变量创建完成后设置 IsVariablesConnected=true。
        /// <para>
        /// 必须在 <see cref="Initialize"/> 成功并且 <see cref="IsConnected"/>==true 之后调用。
        /// </para>
        /// </summary>
        /// <example>
        /// 调用链示例：
        /// <code>
        /// CometPviClient.Initialize(ipAddress, 11159, "CPU1", 11160, 0);
        /// // 等待 ConnectionStateChanged 事件或 IsConnected == true
        /// CometPviClient.ConnectVariables();
        /// // 设置管电压后启动高压
        /// CometPviClient.SetVoltage(90f);
        /// CometPviClient.TurnOn();
        /// </code>
        /// </example>
        /// <exception cref="Exception">PVI 变量创建、激活或事件绑定异常时重新抛出</exception>
        public static void ConnectVariables()
        {
            Log(CometLogLevel.Info, "开始创建和连接 PVI 变量");
            try
            {
                // Variables must be created before they are activated, and activated before
                // handlers are bound. _isVariablesConnected is set only after all three steps
                // succeed, so an exception in any step leaves it false.
                CreateVariables();
                ActivateVariables();
                BindEventHandlers();
                _isVariablesConnected = true;
                Log(CometLogLevel.Info, "所有 PVI 变量创建、激活和事件绑定完成");
                // 读取初始功率模式状态
                try
                {
                    // The power mode and TXI caches are seeded from the values already held by the
                    // variables. A failure in this read only logs a warning and does not undo the
                    // connected state.
                    if (_varPowerModeR?.Value != null)
                    {
                        _powerModeCode = _varPowerModeR.Value.ToString()?.Trim() ?? "";
                        Log(CometLogLevel.Debug, "初始功率模式原始值: '{0}'", _powerModeCode);
                    }
                    if (_varTxiR?.Value != null)
                    {
                        _txiCode = _varTxiR.Value.ToString() ?? "False";
                    }
                }
                catch (Exception rex)
                {
                    Log(CometLogLevel.Warn, "初始读取功率模式/TXI状态异常: {0}", rex.Message);
                }
                // VariablesConnected is raised only after the initial cache seeding has been
                // attempted.
                ConnectionStateChanged?.Invoke(null, PviConnectionState.VariablesConnected);
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "PVI 变量连接异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"PVI 变量连接异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 仅创建 PVI Variable 对象并绑定到 CPU，不设置 Active 属性。
        /// 调用时 CPU 应已处于连接状态。
        /// </summary>
        private static void CreateVariables()
        {
            // -------- 控制/设定变量 (PLC_PRG) --------
            _varKVS = new Variable(_cpu, "PC_cmd.r32_TubeVoltage_kV");   // 写入：设置管电压目标值（单位：kV），数据类型 REAL
            _varKVR = new Variable(_cpu, "PLC_stat.r32_TubeVoltage_kV_ist"); // 读取：获取管电压实际测量值（单位：kV），数据类型 REAL
            _varMAS = new Variable(_cpu, "PC_cmd.r32_TubeCurrent_uA");  // 写入：设置管电流目标值（单位：μA），数据类型 REAL
            _varMAR = new Variable(_cpu, "PLC_stat.r32_TubeCurrent_uA_ist"); // 读取：获取管电流实际测量值（单位：μA），数据类型 REAL
            _varXonS = new Variable(_cpu, "PC_cmd.xrayON");   // 写入：射线开启命令，值 "True" 表示开启
            _varXoffS = new Variable(_cpu, "PC_cmd.xrayOFF");  // 写入：射线关闭命令，值 "True" 表示关闭
            _varXonR = new Variable(_cpu, "PLC_stat.bo_Xray_on");  // 读取：获取射线开启状态，值 "True" 表示已开启

            _varWarmUpS = new Variable(_cpu, "PC_cmd.warmUP");  // 写入：暖机命令，值 "True" 表示启动暖机
            _varWarmUpR = new Variable(_cpu, "PLC_stat.u32_warmup");   // 读取：暖机状态反馈（"0"/"1"/"2"/"3"/"33"）

            _varVaconS = new Variable(_cpu, "Vacon");  // 写入：启动真空泵命令
            _varVaconR = new Variable(_cpu, "PLC_stat.u32_vacuum");   // 读取：真空系统状态反馈（"0"/"1"/"2"/"22"/"30"/"40"）
            _varVaconRV = new Variable(_cpu, "Vac.ist_mbar"); // 读取：实际真空值，单位 mbar

            _varStartUpS = new Variable(_cpu, "PC_cmd.startUP"); // 写入：训机命令，值 "True" 表示启动
            _varStartUpR = new Variable(_cpu, "PLC_stat.u32_startup");   // 读取：训机状态反馈（"0"/"1"/"2"/"3"）

            _varCurrentKVAutoCenter = new Variable(_cpu, "PC_cmd.autocentkV"); // 写入：当前电压自动定心命令
            _varALLKVCenter = new Variable(_cpu, "PC_cmd.autocentALL");   // 写入：全电压自动定心命令
            _varAutoCenterR = new Variable(_cpu, "PLC_stat.u32_autocenter"); // 读取：定心状态反馈（"0"/"1"/"2"/"3"）

            _varFilamentAdjust = new Variable(_cpu, "PC_cmd.filamentadjust");    // 写入：灯丝校准命令
            _varFilamentAdjustR = new Variable(_cpu, "PLC_stat.u32_filamentadjust"); // 读取：灯丝校准状态（"0"/"1"/"2"/"3"/"33"）

            // -------- 反馈/状态变量 (PLC_PRG) --------
            _varInterLockR = new Variable(_cpu, "Di_Interlock"); // 读取：联锁状态，值 "True" 表示联锁正常（已连接）
            _varWatchingDog = new Variable(_cpu, "PLC_stat.bo_Watchdog"); // 读取：看门狗状态，PLC 直接返回字符串

            _varPowerModeR = new Variable(_cpu, "PLC_stat.u32_current_modenumber"); // 读取：当前功率模式（"1"=Micro Focus, "2"=High Power）
            _varPowerModeS = new Variable(_cpu, "Mode.current_mode_number");        // 写入：设置功率模式

            _varTxiR = new Variable(_cpu, "PLC_stat.bo_TXI"); // 读取：TXI 状态（"True" 表示已开启，"False" 表示已关闭）
            _varTxiOpenS = new Variable(_cpu, "PC_cmd.Ti_reg_on"); // 写入：TXI 开启命令
            _varTxiCloseS = new Variable(_cpu, "PC_cmd.Ti_reg_off"); // 写入：TXI 关闭命令

            // -------- 错误/告警变量 (PLC_PRG) --------
            _sysErrR = new Variable(_cpu, "Sys_error[0]"); // 读取：系统级错误/报警信息
            _sysErrS = new Variable(_cpu, "Sys_errorquit");  // 写入：确认系统级错误（消除报警）
            _HSGErrR = new Variable(_cpu, "HSG_error[0]");  // 读取：高压发生器错误信息
            _HSGErrS = new Variable(_cpu, "HSG_errorquit");  // 写入：确认高压发生器错误
            _tubeErrR = new Variable(_cpu, "Tube_error[0]"); // 读取：射线管错误信息
            _tubeErrS = new Variable(_cpu, "Tube_errorquit");  // 写入：确认射线管错误
            _tubeACErrR = new Variable(_cpu, "TubeVac_error[0]"); // 读取：射线管真空错误信息
            _tubeACErrS = new Variable(_cpu, "Vac_errorquit"); // 写入：确认射线管真空错误

            Log(CometLogLevel.Info, "所有 PVI 变量对象创建完成");
        }

        /// <summary>
        /// 激活 PVI Variable 对象并建立物理连接：variable.Active = true; variable.Connect();
        /// </summary>
        private static void ActivateVariables()
        {
            // 激活列表
            var variables = new[]
            {
                _varKVS, _varKVR, _varMAS, _varMAR, _varXonS, _varXoffS, _varXonR,
                _varWarmUpS, _varWarmUpR,
                _varVaconS, _varVaconR, _varVaconRV,
                _varStartUpS, _varStartUpR,
                _varCurrentKVAutoCenter, _varALLKVCenter, _varAutoCenterR,
                _varFilamentAdjust, _varFilamentAdjustR,
                _varInterLockR, _varWatchingDog,
                _varPowerModeR, _varPowerModeS, _varTxiR, _varTxiOpenS, _varTxiCloseS,
                _sysErrR, _sysErrS, _HSGErrR, _HSGErrS, _tubeErrR, _tubeErrS, _tubeACErrR, _tubeACErrS
            };

            foreach (var v in variables)
            {
                // Every entry must be non-null here. CreateVariables assigns all 34 of them, so
                // this relies on it having run first.
                v.Active = true;
                v.Connect();
            }

            Log(CometLogLevel.Info, "所有 PVI 变量已激活并连接");
        }

        /// <summary>
        /// 绑定反馈类及设定值 PVI 变量的 ValueChanged 事件。
        /// 告警/确认类变量不绑定。
        /// </summary>
        private static void BindEventHandlers()
        {
            // 电压实际值
            _varKVR.ValueChanged += VarKVR_ValueChanged;
            // 电流实际值
            _varMAR.ValueChanged += VarMAR_ValueChanged;

            // 设定值
            _varKVS.ValueChanged += VarKVS_ValueChanged;
            _varMAS.ValueChanged += VarMAS_ValueChanged;

            // 射线状态
            _varXonR.ValueChanged += VarXonR_ValueChanged;

            // 暖机 / 真空 / 训机 / 定心 / 灯丝 / 联锁 / 看门狗 / 功率 / TXI
            _varWarmUpR.ValueChanged += VarWarmUpR_ValueChanged;
            _varVaconR.ValueChanged += VarVaconR_ValueChanged;
            _varStartUpR.ValueChanged += VarStartUpR_ValueChanged;
            _varAutoCenterR.ValueChanged += VarAutoCenterR_ValueChanged;
            _varFilamentAdjustR.ValueChanged += VarFilamentAdjustR_ValueChanged;
            _varInterLockR.ValueChanged += VarInterLockR_ValueChanged;
            _varWatchingDog.ValueChanged += VarWatchingDog_ValueChanged;
            _varPowerModeR.ValueChanged += VarPowerModeR_ValueChanged;
            _varTxiR.ValueChanged += VarTxiR_ValueChanged;

            Log(CometLogLevel.Info, "所有反馈类变量 ValueChanged 事件已绑定");
        }

        #endregion

        // ==================== PVI 变量事件处理 ====================

        #region PVI 变量事件处理

        #region ----- 数值变量回调（直接更新缓存）-----

        /// <summary>
        /// 管电压实际值反馈变量（<c>PLC_stat.r32_TubeVoltage_kV_ist</c>）的 ValueChanged 处理。
        /// 保留 2 位小数后更新 <see cref="_actualVoltage"/>。
        /// </summary>
        private static void VarKVR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                // The value arrives as text and is parsed with the current culture, then rounded
                // to 2 decimals before being stored as float. For example, 89.996 becomes 90.00
                // and 45.123 becomes 45.12. A value that does not parse throws inside the PVI
                // callback.
                _actualVoltage = (float)Math.Round(double.Parse(v.Value.ToString()), 2);
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 管电流实际值反馈变量（<c>PLC_stat.r32_TubeCurrent_uA_ist</c>）的 ValueChanged 处理。
        /// 保留 2 位小数后更新 <see cref="_actualCurrent"/>。
        /// </summary>
        private static void VarMAR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                _actualCurrent = (float)Math.Round(double.Parse(v.Value.ToString()), 2);
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 管电压设定值变量（<c>PC_cmd.r32_TubeVoltage_kV</c>）的 ValueChanged 处理。
        /// 更新 <see cref="_setVoltage"/>。
        /// </summary>
        private static void VarKVS_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                // This overwrites the value SetVoltage cached with the PLC's rounded echo of the
                // setpoint.
                _setVoltage = (float)Math.Round(double.Parse(v.Value.ToString()), 2);
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 管电流设定值变量（<c>PC_cmd.r32_TubeCurrent_uA</c>）的 ValueChanged 处理。
        /// 更新 <see cref="_setCurrent"/>。
        /// </summary>
        private static void VarMAS_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                _setCurrent = (float)Math.Round(double.Parse(v.Value.ToString()), 2);
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 射线开启状态反馈变量（<c>PLC_stat.bo_Xray_on</c>）的 ValueChanged 处理。
        /// 值为 <c>"True"</c> 表示射线已开启，<c>"False"</c> 表示已关闭。
        /// 除更新缓存外，还会触发 <see cref="XRayStateChanged"/> 事件。
        /// </summary>
        private static void VarXonR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                // bool.Parse accepts "True" or "False" in any letter case and throws on anything
                // else. XRayStateChanged is raised before StatusChanged on every change
                // notification, including one that repeats the same value.
                _isXRayOn = bool.Parse(v.Value.ToString());
                XRayStateChanged?.Invoke(null, _isXRayOn);
                PublishStatusUpdate();
            }
        }

        #endregion

        #region ----- 状态模块变量回调（仅更新缓存）-----

        /// <summary>
        /// 暖机状态反馈变量（<c>PLC_stat.u32_warmup</c>）的 ValueChanged 处理。
        /// <para><b>数据来源：</b>仅此一处设置 _warmUpCode。</para>
        /// </summary>
        private static void VarWarmUpR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                // A null Value falls back to "0", the same as the initial cache value, so callers
                // always receive a non-null code.
                _warmUpCode = v.Value?.ToString() ?? "0";
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 真空状态反馈变量（<c>PLC_stat.u32_vacuum</c>）的 ValueChanged 处理。
        /// <para><b>数据来源：</b>仅此一处设置 _vacuumCode。</para>
        /// </summary>
        private static void VarVaconR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                _vacuumCode = v.Value?.ToString() ?? "0";
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 训机状态反馈变量（<c>PLC_stat.u32_startup</c>）的 ValueChanged 处理。
        /// <para><b>数据来源：</b>仅此一处设置 _startUpCode。</para>
        /// </summary>
        private static void VarStartUpR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                _startUpCode = v.Value?.ToString() ?? "0";
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 自动定心状态反馈变量（<c>PLC_stat.u32_autocenter</c>）的 ValueChanged 处理。
        /// <para><b>数据来源：</b>仅此一处设置 _autoCenterCode。</para>
        /// </summary>
        private static void VarAutoCenterR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                _autoCenterCode = v.Value?.ToString() ?? "0";
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 灯丝校准状态反馈变量（<c>PLC_stat.u32_filamentadjust</c>）的 ValueChanged 处理。
        /// <para><b>数据来源：</b>仅此一处设置 _filamentAdjustCode。</para>
        /// </summary>
        private static void VarFilamentAdjustR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                _filamentAdjustCode = v.Value?.ToString() ?? "0";
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 联锁状态反馈变量（<c>Di_Interlock</c>）的 ValueChanged 处理。
        /// 值为 <c>"True"</c> 表示联锁已连接（正常），其他值表示联锁断开。
        /// </summary>
        private static void VarInterLockR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                string value = v.Value.ToString();
                // The comparison is exact and case-sensitive. Any text other than "True",
                // including "true", counts as interlock not active.
                _isInterlockActive = value == "True";
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// 看门狗状态反馈变量（<c>PLC_stat.bo_Watchdog</c>）的 ValueChanged 处理。
        /// 仅更新缓存，不推送状态事件。
        /// </summary>
        private static void VarWatchingDog_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                // No StatusChanged is raised here, so frequent watchdog changes do not flood
                // subscribers. The new value reaches them only with the next update triggered by
                // another field.
                _watchdogStatus = v.Value.ToString();
            }
        }

        /// <summary>
        /// 功率模式反馈变量（<c>PLC_stat.u32_current_modenumber</c>）的 ValueChanged 处理。
        /// 上传原始值供调用端映射。"1"=Micro Focus, "2"=High Power。
        /// </summary>
        private static void VarPowerModeR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                // The value is trimmed before caching, so padded text such as " 1 " is stored as
                // "1".
                _powerModeCode = v.Value?.ToString()?.Trim() ?? "";
                Log(CometLogLevel.Debug, "功率模式原始值: '{0}'", _powerModeCode);
                PublishStatusUpdate();
            }
        }

        /// <summary>
        /// TXI 状态反馈变量（<c>PLC_stat.bo_TXI</c>）的 ValueChanged 处理。
        /// </summary>
        private static void VarTxiR_ValueChanged(object? sender, VariableEventArgs e)
        {
            if (sender is Variable v)
            {
                // A null Value falls back to "False", which matches the initial TXI cache.
                _txiCode = v.Value?.ToString() ?? "False";
                PublishStatusUpdate();
            }
        }

        #endregion

        /// <summary>
        /// 触发 <see cref="StatusChanged"/> 事件，将当前缓存的全部状态数据推送给订阅者。
        /// </summary>
        private static void PublishStatusUpdate()
        {
            // This runs on the PVI callback thread. StatusChanged handlers that touch UI must
            // marshal to the UI thread themselves.
            StatusChanged?.Invoke(null, BuildStatusData());
        }

        /// <summary>
        /// 根据当前缓存构建 <see cref="CometStatusData"/> 对象，包含全部射线源状态信息。
        /// </summary>
        /// <returns>包含电压/电流/射线状态/系统模块状态的聚合状态对象</returns>
        private static CometStatusData BuildStatusData()
        {
            // Each call builds a new snapshot object from the current caches. Fields can come from
            // different callbacks, so one snapshot may mix old and new values.
            return new CometStatusData
            {
                SetVoltage = _setVoltage,
                ActualVoltage = _actualVoltage,
                SetCurrent = _setCurrent,
                ActualCurrent = _actualCurrent,
                IsXRayOn = _isXRayOn,
                WarmUpStatus = _warmUpCode,
                VacuumStatus = _vacuumCode,
                StartUpStatus = _startUpCode,
                AutoCenterStatus = _autoCenterCode,
                FilamentAdjustStatus = _filamentAdjustCode,
                IsInterlockActive = _isInterlockActive,
                WatchdogStatus = _watchdogStatus,
                PowerMode = _powerModeCode,
                TxiStatus = _txiCode,
            };
        }

        /// <summary>
        /// 暖机状态码映射
        /// </summary>
        internal static string MapWarmUpStatus(string code) => code switch
        {
            "0" => "初始状态", "1" => "暖机中",
            "2" => "暖机完成到最大电压", "3" => "暖机因故障失败",
            "33" => "需要暖机", _ => "未知状态"
        };

        /// <summary>
        /// 真空状态码映射
        /// </summary>
        internal static string MapVacuumStatus(string code) => code switch
        {
            "0" => "初始状态", "1" => "抽真空中", "2" => "真空准备好",
            "22" => "真空值<1e-5mbar", "30" => "真空泵未使能",
            "40" => "真空泵通风能", _ => "未知状态"
        };

        /// <summary>
        /// 训机状态码映射
        /// </summary>
        internal static string MapStartUpStatus(string code) => code switch
        {
            "0" => "初始状态", "1" => "训机中", "2" => "训机完成",
            "3" => "训机因故障失败", _ => "未知状态"
        };

        /// <summary>
        /// 自动定心状态码映射
        /// </summary>
        internal static string MapAutoCenterStatus(string code) => code switch
        {
            "0" => "初始状态", "1" => "自动定心中", "2" => "自动定心完成",
            "3" => "定心因故障失败", _ => "未知状态"
        };

        /// <summary>
        /// 灯丝校准状态码映射
        /// </summary>
        internal static string MapFilamentAdjustStatus(string code) => code switch
        {
            "0" => "初始状态", "1" => "灯丝校准中", "2" => "灯丝校准完成",
            "3" => "灯丝校准因故障失败", "33" => "需要灯丝校准",
            _ => "未知状态"
        };

        /// <summary>
        /// 功率模式映射（"Micro Focus"/"High Power"）
        /// </summary>
        internal static string MapPowerMode(string value)
        {
            // A null input is treated as an empty string, which ends as "Unknown()".
            string trimmed = (value ?? "").Trim();

            // 尝试按整数解析
            if (int.TryParse(trimmed, out int intVal))
            {
                // Integer text maps directly. "1" gives Micro Focus, "2" gives High Power, and any
                // other integer such as "3" gives "Unknown(3)".
                return intVal switch
                {
                    1 => "Micro Focus",
                    2 => "High Power",
                    _ => $"Unknown({trimmed})"
                };
            }
            // 尝试按浮点数解析（可能返回如 "1.00000"）
            if (double.TryParse(trimmed, out double dblVal))
            {
                // The cast truncates toward zero, so "1.00000" maps to 1 and "2.7" maps to 2. The
                // parse uses the current culture, so the decimal separator depends on the
                // machine's settings.
                return ((int)dblVal) switch
                {
                    1 => "Micro Focus",
                    2 => "High Power",
                    _ => $"Unknown({trimmed})"
                };
            }
            return $"Unknown({trimmed})";
        }

        /// <summary>
        /// TXI 状态映射
        /// </summary>
        internal static string MapTxiStatus(string value) => value switch
        {
            "True" => "TXI is on",
            "False" => "TXI is off",
            _ => "未知状态"
        };

        #endregion

        // ==================== PVI 操作方法 ====================

        #region PVI 操作方法

        /// <summary>
        /// 开启射线（对应 PLC 变量 <c>PC_cmd.xrayON</c>）。
        /// <para>
        /// 调用前应已设置管电压（通过 <see cref="SetVoltage"/>）且变量已连接。
        /// </para>
        /// 对应 PLC 写入 <c>PC_cmd.xrayON = "True"</c>
        /// </summary>
        /// <exception cref="Exception">PVI 写入失败时重新抛出</exception>
        public static void TurnOn()
        {
            Log(CometLogLevel.Info, "执行 TurnOn 操作");
            try
            {
                // Turning on writes "True" to the ON command variable. Nothing in this class
                // writes it back to "False".
                _varXonS.Value = "True";
                _varXonS.WriteValue();
                Log(CometLogLevel.Info, "TurnOn 操作完成");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "TurnOn 操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"TurnOn 操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 关闭射线（对应 PLC 变量 <c>PC_cmd.xrayOFF</c>）。
        /// </summary>
        /// <exception cref="Exception">PVI 写入失败时重新抛出</exception>
        public static void TurnOff()
        {
            Log(CometLogLevel.Info, "执行 TurnOff 操作");
            try
            {
                // Turning off uses a separate OFF command variable rather than writing "False" to
                // the ON variable.
                _varXoffS.Value = "True";
                _varXoffS.WriteValue();
                Log(CometLogLevel.Info, "TurnOff 操作完成");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "TurnOff 操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"TurnOff 操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 设置管电压目标值（单位：kV）。
        /// 写入 <c>PC_cmd.r32_TubeVoltage_kV</c>，并更新 <see cref="CometPviClient._setVoltage"/> 缓存。
        /// </summary>
        /// <param name="voltage">目标高压值（kV）</param>
        /// <exception cref="Exception">PVI 写入失败时重新抛出</exception>
        public static void SetVoltage(float voltage)
        {
            Log(CometLogLevel.Info, "执行 SetVoltage 操作，目标电压：{0}kV", voltage);
            try
            {
                // The float is converted with the current culture's format, for example 90.5f
                // becomes "90.5". The cache is updated only after WriteValue returns, so a failed
                // write leaves the previous setpoint cached.
                _varKVS.Value = voltage.ToString();
                _varKVS.WriteValue();
                _setVoltage = voltage;
                Log(CometLogLevel.Info, "SetVoltage 操作完成，电压：{0}kV", voltage);
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "SetVoltage 操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"SetVoltage 操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 设置管电流目标值（单位：μA）。
        /// 写入 <c>PC_cmd.r32_TubeCurrent_uA</c>，并更新 <see cref="CometPviClient._setCurrent"/> 缓存。
        /// </summary>
        /// <param name="current">目标管电流值（μA）</param>
        /// <exception cref="Exception">PVI 写入失败时重新抛出</exception>
        public static void SetCurrent(float current)
        {
            Log(CometLogLevel.Info, "执行 SetCurrent 操作，目标电流：{0}μA", current);
            try
            {
                // The same rules as SetVoltage apply: text conversion follows the current culture,
                // and the cache changes only after a successful write.
                _varMAS.Value = current.ToString();
                _varMAS.WriteValue();
                _setCurrent = current;
                Log(CometLogLevel.Info, "SetCurrent 操作完成，电流：{0}μA", current);
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "SetCurrent 操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"SetCurrent 操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 写入看门狗变量（对应 PLC 变量 <c>PLC_stat.bo_Watchdog</c>），
        /// 仅在 CPU 已连接且变量已连接时执行。
        /// </summary>
        public static void SetWatchDog()
        {
            // Without a connected CPU and bound variables, this returns silently without writing
            // anything and without logging.
            if (_cpu != null && _cpu.IsConnected && _isVariablesConnected)
            {
                // This always writes "0". It goes to the same variable that the watchdog feedback
                // handler reads.
                _varWatchingDog.Value = "0";
                _varWatchingDog.WriteValue();
            }
        }

        /// <summary>
        /// 打开 TXI（对应 PLC 变量 <c>PC_cmd.Ti_reg_on</c>）。
        /// </summary>
        public static void TxiOn()
        {
            Log(CometLogLevel.Info, "执行 TXI ON 操作");
            try
            {
                _varTxiOpenS.Value = "True";
                _varTxiOpenS.WriteValue();
                Log(CometLogLevel.Info, "TXI ON 操作完成");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "TXI ON 操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"TXI ON 操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 关闭 TXI（对应 PLC 变量 <c>PC_cmd.Ti_reg_off</c>）。
        /// </summary>
        public static void TxiOff()
        {
            Log(CometLogLevel.Info, "执行 TXI OFF 操作");
            try
            {
                _varTxiCloseS.Value = "True";
                _varTxiCloseS.WriteValue();
                Log(CometLogLevel.Info, "TXI OFF 操作完成");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "TXI OFF 操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"TXI OFF 操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 开启暖机（对应 PLC 变量 <c>PC_cmd.warmUP</c>）。
        /// 暖机状态通过 <c>PLC_stat.u32_warmup</c> 反馈。
        /// </summary>
        /// <exception cref="Exception">PVI 写入失败时重新抛出</exception>
        public static void WarmUp()
        {
            Log(CometLogLevel.Info, "执行暖机设置操作");
            try
            {
                _varWarmUpS.Value = "True";
                _varWarmUpS.WriteValue();
                Log(CometLogLevel.Info, "暖机设置操作完成");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "暖机设置操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"暖机设置操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 开启训机（对应 PLC 变量 <c>PC_cmd.startUP</c>）。
        /// 训机状态通过 <c>PLC_stat.u32_startup</c> 反馈。
        /// </summary>
        public static void Training()
        {
            Log(CometLogLevel.Info, "执行训机设置操作");
            try
            {
                _varStartUpS.Value = "True";
                _varStartUpS.WriteValue();
                Log(CometLogLevel.Info, "训机设置操作完成");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "训机设置操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"训机设置操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 开启灯丝校准（对应 PLC 变量 <c>PC_cmd.filamentadjust</c>）。
        /// </summary>
        public static void FilamentCalibration()
        {
            Log(CometLogLevel.Info, "执行灯丝校准操作");
            try
            {
                _varFilamentAdjust.Value = "True";
                _varFilamentAdjust.WriteValue();
                Log(CometLogLevel.Info, "灯丝校准操作完成");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "灯丝校准操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"灯丝校准操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 开启全部电压自动定心（对应 PLC 变量 <c>PC_cmd.autocentALL</c>）。
        /// </summary>
        public static void AutoCenter()
        {
            Log(CometLogLevel.Info, "执行全部电压自动定心操作");
            try
            {
                _varALLKVCenter.Value = "True";
                _varALLKVCenter.WriteValue();
                Log(CometLogLevel.Info, "全部电压自动定心操作完成");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "全部电压自动定心操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"全部电压自动定心操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 设置射线源功率模式（对应 PLC 变量 <c>Mode.current_mode_number</c>）。
        /// </summary>
        /// <param name="mode">功率模式编号（如 1=Micro Focus, 2=High Power）</param>
        /// <exception cref="Exception">PVI 写入失败时重新抛出</exception>
        public static void SetPowerMode(int mode)
        {
            Log(CometLogLevel.Info, "执行设置功率模式操作，Mode={0}", mode);
            try
            {
                // The mode is passed through without range checks. 1 and 2 are the values that
                // MapPowerMode recognizes.
                _varPowerModeS.Value = mode.ToString();
                _varPowerModeS.WriteValue();
                Log(CometLogLevel.Info, "设置功率模式操作完成，Mode={0}", mode);
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Error, "设置功率模式操作异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"设置功率模式操作异常：{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 从缓存读取当前实际管电压值（单位：kV），保留 2 位小数。
        /// </summary>
        public static float ReadVoltage()
        {
            // This returns the cache filled by the feedback callback. It stays 0 until the first
            // change notification arrives.
            return _actualVoltage;
        }

        /// <summary>
        /// 从缓存读取当前实际管电流值（单位：μA），保留 2 位小数。
        /// </summary>
        public static float ReadCurrent()
        {
            return _actualCurrent;
        }

        /// <summary>
        /// 构建并返回一份完整的射线源系统状态数据，包含电压/电流、射线开关状态、
        /// 暖机/真空/训机/自动定心/灯丝校准等各模块状态。
        /// </summary>
        /// <returns>聚合当前射线源全部状态的 <see cref="CometStatusData"/> 对象</returns>
        public static CometStatusData ReadSystemStatus()
        {
            return BuildStatusData();
        }

        /// <summary>
        /// 读取射线源连接状态，状态变化时触发 <see cref="ConnectionStateChanged"/>。
        /// 需同时满足：PVI CPU 在线、所有 Variable 已激活 (IsVariablesConnected)。
        /// </summary>
        /// <returns>true 表示射线源已连接并可用</returns>
        public static bool ReadRaySourceConnectStatus()
        {
            PviConnectionState state;
            bool isConnected;
            // The checks run in a fixed order and the first match wins. A null CPU always means
            // Disconnected. A live CPU together with bound variables is the only state that
            // returns true. The variables flag is tested before the service flag, so
            // VariablesConnected outranks ServiceConnected.
            if (_cpu == null)
            {
                state = PviConnectionState.Disconnected;
                isConnected = false;
            }
            else if (_cpu.IsConnected && _isVariablesConnected)
            {
                state = PviConnectionState.RaySourceConnected;
                isConnected = true;
            }
            else if (_isVariablesConnected)
            {
                state = PviConnectionState.VariablesConnected;
                isConnected = false;
            }
            else if (_isConnected)
            {
                state = PviConnectionState.ServiceConnected;
                isConnected = false;
            }
            else
            {
                state = PviConnectionState.Disconnected;
                isConnected = false;
            }

            // ConnectionStateChanged fires here only when the computed state differs from the last
            // one stored. Polling repeatedly in the same state raises nothing.
            if (state != _currentConnectionState)
            {
                // Only this method and the field initializer write _currentConnectionState.
                // Cpu_Connected, ConnectVariables and Disconnect raise ConnectionStateChanged
                // without updating it, so CurrentConnectionState can lag until this method runs.
                _currentConnectionState = state;
                ConnectionStateChanged?.Invoke(null, _currentConnectionState);
            }

            return isConnected;
        }

        /// <summary>
        /// 读取当前错误/报警信息。
        /// 包含系统错误、高压发生器错误、射线管错误、真空错误四个模块。
        /// </summary>
        /// <returns>包含各模块错误描述的 <see cref="CometErrorData"/> 对象</returns>
        public static CometErrorData ReadErrors()
        {
            // Each field takes the last value held by the alarm variable and becomes "" when the
            // variable or its value is null. Because no handler is bound, no event reports new
            // alarms.
            return new CometErrorData
            {
                SystemError = _sysErrR?.Value?.ToString() ?? "",
                HSGError = _HSGErrR?.Value?.ToString() ?? "",
                TubeError = _tubeErrR?.Value?.ToString() ?? "",
                TubeVacError = _tubeACErrR?.Value?.ToString() ?? ""
            };
        }

        /// <summary>
        /// 断开所有 PVI 变量。
        /// 断开前关闭射线（若仍在开启状态）。
        /// 断开后 IsConnected=false，IsVariablesConnected=false。
        /// </summary>
        public static void Disconnect()
        {
            Log(CometLogLevel.Info, "执行 Disconnect 操作，断开所有 PVI 变量");
            try
            {
                // 1/2 确保射线处于关闭状态
                if (_isXRayOn)
                {
                    // The beam is switched off before the variables go down, because once
                    // disconnected no command can reach the PLC. This relies on the cached
                    // feedback flag, so if no ON feedback was ever received, the TurnOff call is
                    // skipped.
                    Log(CometLogLevel.Warn, "检测到射线仍处于开启状态，先执行 TurnOff 关闭高压");
                    // If TurnOff throws, the catch below still clears both flags, but the
                    // variables in the list are not disconnected.
                    TurnOff();
                }

                // 2/2 断开所有变量并订阅断开事件
                var variables = new[]
                {
                    _varKVS, _varKVR, _varMAS, _varMAR, _varXonS, _varXoffS, _varXonR,
                    _varWarmUpS, _varWarmUpR, _varVaconS, _varVaconR, _varVaconRV,
                    _varStartUpS, _varStartUpR,
                    _varCurrentKVAutoCenter, _varALLKVCenter, _varAutoCenterR,
                    _varFilamentAdjust, _varFilamentAdjustR,
                    _varInterLockR, _varWatchingDog,
                    _varPowerModeR, _varPowerModeS, _varTxiR, _varTxiOpenS, _varTxiCloseS,
                    _sysErrR, _sysErrS, _HSGErrR, _HSGErrS,
                    _tubeErrR, _tubeErrS, _tubeACErrR, _tubeACErrS
                };

                foreach (var v in variables)
                {
                    // Null entries are skipped, so Disconnect can run even when ConnectVariables
                    // never ran.
                    if (v != null)
                    {
                        // Each variable is deactivated before Disconnect is called on it.
                        v.Active = false;
                        // Disposal happens later, in Variable_Disconnected, once PVI confirms that
                        // the variable is disconnected.
                        v.Disconnected += Variable_Disconnected;
                        v.Disconnect();
                    }
                }

                // Both flags are cleared, but _cpu and _service are kept. A later Initialize
                // reconnects the same objects.
                _isConnected = false;
                _isVariablesConnected = false;
                ConnectionStateChanged?.Invoke(null, PviConnectionState.Disconnected);
                Log(CometLogLevel.Info, "Disconnect 操作完成，所有变量已断开");
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Warn, "Disconnect 过程中发生异常：{0}", ex.Message);
                ErrorOccurred?.Invoke(null, $"Disconnect 异常：{ex.Message}");
                // The flags are cleared on failure as well, so callers always see a disconnected
                // state after this method.
                _isConnected = false;
                _isVariablesConnected = false;
            }
        }

        /// <summary>
        /// 变量断开后的清理回调，Dispose 底层 Variable 对象以释放 PVI 资源。
        /// </summary>
        private static void Variable_Disconnected(object? sender, PviEventArgs e)
        {
            try
            {
                // A sender that is not a Variable becomes null and is ignored.
                var v = sender as Variable;
                v?.Dispose();
            }
            catch (Exception ex)
            {
                Log(CometLogLevel.Warn, "变量 Dispose 异常：{0}", ex.Message);
            }
        }

        /// <summary>
        /// 释放全部 PVI 资源（先断开变量，再释放 CPU 和 Service 对象）。
        /// </summary>
        public static void Dispose()
        {
            // Resources are released from the bottom up: variables first, then the CPU, then the
            // root Service. Exceptions from disposing the CPU and Service are swallowed.
            Disconnect();
            try { _cpu?.Dispose(); } catch { }
            try { _service?.Dispose(); } catch { }
        }

        #endregion
    }
}
