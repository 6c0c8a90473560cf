// STAND-IN: the CodeMeter licence container runtime's .NET API (a licence server). It always refuses: it finds no
// container and grants nothing, and reports the error code and text of a runtime that has none. Only a test's own
// call may set anything (there is nothing to set). Members: those that the project calls.
using System;

namespace CodeMeter
{
    public enum ErrorCodes
    {
        Ok = 0,
        NoBoxFound = 200,
        UsagePeriodExpired = 225,
        CcUnmatched = 264,
        NoCodeMeterMobileDevice = 289
    }

    public enum CmAccessOption { Local, Lan, LocalLan, SessionShare, SessionLocalAreaNetwork }

    public enum CmGetBoxesOption { None }

    public enum CmGetInfoOption { BasicBoxEntry, ActLicense, EntryData, BoxTime }

    public enum CmGetBoxContentsOption { LimitedFAS }

    public enum CmGetContextFileOption { None }

    public enum CmExecuteRemoteUpdateOption { FactUpdate }

    public enum CmActLicenseControlOption { WriteLicenseInformationFile }

    public enum CmCryptOption { Hash, Fas291ActivateLicense }

    public enum GlobalProgrammingOption { Extended }

    [Flags]
    public enum GlobalEntryOption2 : uint { None = 0, ProductItemName = 1, ProductItemInformation = 2 }

    /// <summary>A session with a container; the stand-in never opens one.</summary>
    public sealed class HCMSysEntry
    {
    }

    public class CmAccess
    {
        [Flags]
        public enum Option : uint
        {
            None = 0,
            AllowLocal = 1,
            AllowLan = 2,
            AllowFwConnection = 4,
            ReadOnly = 8,
            Force = 16,
            FwFirmCode = 32,
            NoUserLimit = 64
        }
    }

    public class CmAccess2
    {
        public CmAccess.Option Ctrl { get; set; }
        public ushort BoxMask { get; set; }
        public uint SerialNumber { get; set; }
        public uint FirmCode { get; set; }
        public uint ProductCode { get; set; }
    }

    public class CmBoxInfo
    {
        public ushort BoxMask { get; set; }
        public uint SerialNumber { get; set; }
        public uint BoxKeyId { get; set; }
        public byte MajorVersion { get; set; }
        public byte MinorVersion { get; set; }
    }

    public class CmTime
    {
        private readonly DateTime _time;

        public CmTime(uint seconds)
        {
            _time = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
        }

        public DateTime GetDateTime()
        {
            return _time;
        }
    }

    public class CmBoxTime
    {
        public CmTime BoxTime { get; set; }
    }

    public class CmBoxEntry
    {
        public string FirmItemText { get; set; }
    }

    public class CmBoxEntry2
    {
        public uint FirmCode { get; set; }
        public uint ProductCode { get; set; }
        public string FirmItemText { get; set; }
        public uint LicenseQuantity { get; set; }
        public uint DependencyPC { get; set; }
        public uint UsagePeriodLifeTime { get; set; }
        public CmTime UsagePeriodStartTime { get; set; } = new CmTime(0);
    }

    public class CmEntryData
    {
        public uint Ctrl { get; set; }
        public uint DataLen { get; set; }
        public byte[] Data { get; set; }
    }

    public class CmActLicenseInfo2
    {
        public uint FirmCode { get; set; }
    }

    public class CmFas
    {
        public ushort Mask { get; set; }
        public uint Serial { get; set; }
    }

    public class CmCrypt2
    {
    }

    public class CmProgramBoxControl
    {
        public enum Option : uint { Override = 1, Extended = 2 }

        public Option Ctrl { get; set; }
        public ushort IndicatorFlags { get; set; }
    }

    public static class CmConvert
    {
        public static GlobalEntryOption2 ToGlobalEntryOption2(uint ctrl)
        {
            return (GlobalEntryOption2)(ctrl & 0xFFFF);
        }
    }

    public static class Managing
    {
        public static class Serializer
        {
            /// <summary>The object's public values as bytes; the stand-in never sends them anywhere.</summary>
            public static byte[] ToByteArray(object value)
            {
                return System.Text.Encoding.UTF8.GetBytes(value == null ? "" : value.ToString());
            }
        }
    }

    /// <summary>
    /// The runtime's API. No runtime runs here: there is no container to list or open, so every call that needs one
    /// fails with NoBoxFound, and nothing is programmed, activated or updated.
    /// </summary>
    public class Api
    {
        private ErrorCodes _lastError = ErrorCodes.Ok;

        private T Refuse<T>(T result)
        {
            _lastError = ErrorCodes.NoBoxFound;
            return result;
        }

        public ErrorCodes CmGetLastErrorCode()
        {
            return _lastError;
        }

        public string CmGetLastErrorText()
        {
            return _lastError == ErrorCodes.Ok ? string.Empty : "No CmContainer was found (error " + (int)_lastError + ").";
        }

        public HCMSysEntry CmAccess2(CmAccessOption option, CmAccess2 access)
        {
            return Refuse<HCMSysEntry>(null);
        }

        /// <summary>The containers that the runtime sees: none.</summary>
        public CmBoxInfo[] CmGetBoxes(HCMSysEntry session, CmGetBoxesOption option)
        {
            _lastError = ErrorCodes.Ok;
            return new CmBoxInfo[0];
        }

        public void CmRelease(HCMSysEntry session)
        {
        }

        public object CmGetInfo(HCMSysEntry session, CmGetInfoOption option)
        {
            return Refuse<object>(null);
        }

        public CmBoxEntry2[] CmGetBoxContents2(HCMSysEntry session, CmGetBoxContentsOption option, uint firmCode, CmBoxInfo box)
        {
            return Refuse(new CmBoxEntry2[0]);
        }

        public bool CmGetRemoteContextBuffer(HCMSysEntry session, CmGetContextFileOption option, uint[] firmCodes, out string contextBuffer)
        {
            contextBuffer = null;
            return Refuse(false);
        }

        public bool CmExecuteRemoteUpdate(HCMSysEntry session, CmExecuteRemoteUpdateOption option, string update, object reserved, out CmFas[] sources)
        {
            sources = new CmFas[0];
            return Refuse(false);
        }

        public bool CmActLicenseControl(HCMSysEntry session, CmActLicenseControlOption option, byte[] content)
        {
            return Refuse(false);
        }

        public bool CmCrypt2(HCMSysEntry session, CmCryptOption option, CmCrypt2 cryptInfo, byte[] data)
        {
            return Refuse(false);
        }

        public bool CmProgram(HCMSysEntry session, GlobalProgrammingOption option, byte[] command)
        {
            return Refuse(false);
        }
    }
}
