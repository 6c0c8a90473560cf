/*
 * Turns each command received over the host's pipe into a call on CometPviClient and wraps the
 * outcome in a response object. Dispatch picks a handler by the CommandType string and casts the
 * command to the matching type for the four commands that carry parameters. Every handler except
 * Initialize calls the client once and reports success if no exception escapes; any exception
 * becomes a failure response in Dispatch. Initialize instead subscribes to the client's static
 * events and blocks, pumping messages, until the connection callbacks finish or time out.
 * Disconnect also raises the static ShouldExit flag.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using MELVANOR.Hardware.RaySource.Comet.Messages.Commands;
using MELVANOR.Hardware.RaySource.Comet.Messages.Responses;

namespace MELVANOR.Hardware.RaySource.Comet.Host.Pipe
{
    internal static class CommandDispatcher
    {
        /// <summary>
        /// Starts false and is set true only by HandleDisconnect, after CometPviClient.Disconnect
        /// returns without throwing; nothing in this class resets it.
        /// </summary>
        public static bool ShouldExit { get; private set; }

        /// <summary>
        /// Upper bound on how long HandleInitialize polls for the connection callbacks; with the 50
        /// ms sleep per pass this allows roughly 600 passes.
        /// </summary>
        private const int PviConnectTimeoutMs = 30000; // 30s

        /// <summary>
        /// An unknown CommandType yields a failure rather than an exception, and the catch turns
        /// any thrown exception into an unsuccessful OperationResponse carrying its message.
        /// Matching is exact and case-sensitive, so "turnon" falls to the default branch.
        /// </summary>
        public static RaySourceResponse Dispatch(RaySourceCommand command)
        {
            try
            {
                switch (command.CommandType)
                {
                    case "Initialize":
                        // The cast throws InvalidCastException if an object's CommandType says
                        // Initialize but its type is not InitializeCommand, and the catch below
                        // reports that as a failure; the same holds for the other three casts.
                        return HandleInitialize((InitializeCommand)command);
                    case "ConnectVariables":
                        return HandleConnectVariables();
                    case "TurnOn":
                        return HandleTurnOn();
                    case "TurnOff":
                        return HandleTurnOff();
                    case "SetVoltage":
                        return HandleSetVoltage((SetVoltageCommand)command);
                    case "SetCurrent":
                        return HandleSetCurrent((SetCurrentCommand)command);
                    case "ReadVoltage":
                        return HandleReadVoltage();
                    case "ReadCurrent":
                        return HandleReadCurrent();
                    case "ReadSystemStatus":
                        return HandleReadSystemStatus();
                    case "ReadErrors":
                        return HandleReadErrors();
                    case "Disconnect":
                        return HandleDisconnect();
                    case "TxiOn":
                        return HandleTxiOn();
                    case "TxiOff":
                        return HandleTxiOff();
                    case "WarmUp":
                        return HandleWarmUp();
                    case "Training":
                        return HandleTraining();
                    case "FilamentCalibration":
                        return HandleFilamentCalibration();
                    case "AutoCenter":
                        return HandleAutoCenter();
                    case "SetPowerMode":
                        return HandleSetPowerMode((SetPowerModeCommand)command);
                    default:
                        return new OperationResponse { Success = false, ErrorMessage = "未知的命令类型：" + command.CommandType };
                }
            }
            catch (Exception ex)
            {
                return new OperationResponse { Success = false, ErrorMessage = "命令处理异常：" + ex.Message };
            }
        }

        /// <summary>
        /// Blocks the calling thread until the client reports ServiceConnected, reports an error,
        /// or the timeout passes. The three locals are captured by the two handlers, which is how
        /// the callbacks signal the wait loop.
        /// </summary>
        private static RaySourceResponse HandleInitialize(InitializeCommand cmd)
        {
            bool completed = false;
            bool errorOccurred = false;
            string errorMessage = null;

            EventHandler<PviConnectionState> stateHandler = (sender, state) =>
            {
                if (state == PviConnectionState.ServiceConnected)
                {
                    Console.Error.WriteLine("[Host] PVI 回调链完成，ServiceConnected");
                    completed = true;
                }
            };
            // An error also sets completed, so the wait ends at the first error instead of running
            // to the timeout; errorOccurred then tells the two outcomes apart.
            EventHandler<string> errorHandler = (sender, msg) =>
            {
                errorOccurred = true;
                errorMessage = msg;
                Console.Error.WriteLine("[Host] PVI 连接错误：" + msg);
                completed = true;
            };

            // Subscribing before Initialize means callbacks raised during or right after that call
            // are not missed.
            CometPviClient.ConnectionStateChanged += stateHandler;
            CometPviClient.ErrorOccurred += errorHandler;
            try
            {
                CometPviClient.Initialize(cmd.IpAddress, cmd.Port, cmd.CpuName, cmd.SourcePort, cmd.StationNumber);

                // 等待回调链完成，超时 30s
                var deadline = DateTime.UtcNow.AddMilliseconds(PviConnectTimeoutMs);
                // Application.DoEvents processes pending Windows messages on this thread, so
                // events delivered through the message loop can still reach the handlers while it
                // waits; the 50 ms sleep keeps the loop from spinning.
                while (!completed && DateTime.UtcNow < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                // Completed is checked first, so an unfinished wait is reported as a timeout; only
                // a finished wait goes on to the error check.
                if (!completed)
                {
                    return new OperationResponse
                    {
                        Success = false,
                        ErrorMessage = "PVI 连接超时，回调链未在规定时间内完成"
                    };
                }
                if (errorOccurred)
                {
                    return new OperationResponse { Success = false, ErrorMessage = "PVI 连接失败：" + errorMessage };
                }
                return new OperationResponse { Success = true };
            }
            finally
            {
                // Removing the handlers in finally, even when Initialize throws, keeps these
                // lambdas off the static events, so a later Initialize call's callbacks cannot
                // write into this call's locals.
                CometPviClient.ConnectionStateChanged -= stateHandler;
                CometPviClient.ErrorOccurred -= errorHandler;
            }
        }

        private static RaySourceResponse HandleConnectVariables()
        {
            CometPviClient.ConnectVariables();
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleTurnOn()
        {
            CometPviClient.TurnOn();
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleTurnOff()
        {
            CometPviClient.TurnOff();
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleSetVoltage(SetVoltageCommand cmd)
        {
            CometPviClient.SetVoltage(cmd.Voltage);
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleSetCurrent(SetCurrentCommand cmd)
        {
            CometPviClient.SetCurrent(cmd.Current);
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleReadVoltage()
        {
            float value = CometPviClient.ReadVoltage();
            return new OperationResponse { Success = true, Data = value };
        }

        private static RaySourceResponse HandleReadCurrent()
        {
            float value = CometPviClient.ReadCurrent();
            return new OperationResponse { Success = true, Data = value };
        }

        private static RaySourceResponse HandleReadSystemStatus()
        {
            // Copies each field of the client's status snapshot into the StatusResponse one to
            // one; a field added to the snapshot must be copied here too to reach the caller.
            var data = CometPviClient.ReadSystemStatus();
            return new StatusResponse
            {
                Success = true,
                SetVoltage = data.SetVoltage,
                ActualVoltage = data.ActualVoltage,
                SetCurrent = data.SetCurrent,
                ActualCurrent = data.ActualCurrent,
                IsXRayOn = data.IsXRayOn,
                WarmUpStatus = data.WarmUpStatus,
                VacuumStatus = data.VacuumStatus,
                StartUpStatus = data.StartUpStatus,
                AutoCenterStatus = data.AutoCenterStatus,
                FilamentAdjustStatus = data.FilamentAdjustStatus,
                IsInterlockActive = data.IsInterlockActive,
                WatchdogStatus = data.WatchdogStatus,
                PowerMode = data.PowerMode,
                TxiStatus = data.TxiStatus
            };
        }

        private static RaySourceResponse HandleReadErrors()
        {
            var data = CometPviClient.ReadErrors();
            return new ErrorDataResponse
            {
                Success = true,
                SystemError = data.SystemError,
                HSGError = data.HSGError,
                TubeError = data.TubeError,
                TubeVacError = data.TubeVacError
            };
        }

        private static RaySourceResponse HandleDisconnect()
        {
            CometPviClient.Disconnect();
            // Set only after Disconnect returns; if Disconnect throws, the flag stays false and
            // Dispatch returns a failure instead.
            ShouldExit = true;
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleTxiOn()
        {
            CometPviClient.TxiOn();
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleTxiOff()
        {
            CometPviClient.TxiOff();
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleWarmUp()
        {
            CometPviClient.WarmUp();
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleTraining()
        {
            CometPviClient.Training();
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleFilamentCalibration()
        {
            CometPviClient.FilamentCalibration();
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleAutoCenter()
        {
            CometPviClient.AutoCenter();
            return new OperationResponse { Success = true };
        }

        private static RaySourceResponse HandleSetPowerMode(SetPowerModeCommand cmd)
        {
            CometPviClient.SetPowerMode(cmd.Mode);
            return new OperationResponse { Success = true };
        }
    }
}
