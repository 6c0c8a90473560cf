/*
 * Holds the CAN driver parameters as properties, loads them from one HKLM registry key when
 * constructed and writes them back as DWORD values. Each setter sets Changed only when the value
 * really differs, and WriteValuesToRegistry does nothing unless Changed is set. After loading,
 * Changed reflects only whether an expected registry value was missing. Cycle time and delay time
 * double as on/off switches, where a stored zero means the feature is off.
 */
using Microsoft.Win32;
using System;
using System.Globalization;

namespace VALVINOR.CanSettings
{
    public class SettingsData
    {
        /// <summary>
        /// Registry.GetValue and Registry.SetValue take the full path including the root hive name,
        /// and SetValue creates the key if it does not exist.
        /// </summary>
        private const string keyName = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\BrCanDrv\Parameters";

        /// <summary>
        /// These defaults stay in place for any value that is missing from the registry, and they
        /// are written out as they are on the next save.
        /// </summary>
        private bool useExtFrames = false;
        private bool restartBusoff = true;
        private uint baudrate = 250000;
        private bool useFrameLimitations = true;
        private uint frameCnt = 15;
        private uint cycleTime = 20;
        private bool useDelayTime = false;
        private uint delayTime = 1;

        public SettingsData()
        {
            ReadValuesFromRegistry();
        }

        /// <summary>
        /// Every setter that changes a value sets this, and ReadValuesFromRegistry overwrites it at
        /// its end; nothing clears it after a save.
        /// </summary>
        public bool Changed
        {
            get; private set;
        }

        public bool UseExtFrames
        {
            get
            {
                return useExtFrames;
            }
            set
            {
                if (useExtFrames != value)
                {
                    useExtFrames = value;
                    Changed = true;
                }
            }
        }

        public bool RestartBusoff
        {
            get
            {
                return restartBusoff;
            }
            set
            {
                if (restartBusoff != value)
                {
                    restartBusoff = value;
                    Changed = true;
                }
            }
        }

        public uint Baudrate
        {
            get
            {
                return baudrate;
            }
            set
            {
                if (baudrate != value)
                {
                    baudrate = value;
                    Changed = true;
                }
            }
        }

        public bool UseFrameLimitations
        {
            get
            {
                return useFrameLimitations;
            }
            set
            {
                if (useFrameLimitations != value)
                {
                    useFrameLimitations = value;
                    Changed = true;
                }
            }
        }

        public bool UseDelayTime
        {
            get
            {
                return useDelayTime;
            }
            set
            {
                if (useDelayTime != value)
                {
                    useDelayTime = value;
                    Changed = true;
                }
            }
        }

        public uint FrameCnt
        {
            get
            {
                return frameCnt;
            }
            set
            {
                if (frameCnt != value)
                {
                    frameCnt = value;
                    Changed = true;
                }
            }
        }

        public uint CycleTime
        {
            get
            {
                return cycleTime;
            }
            set
            {
                if (cycleTime != value)
                {
                    cycleTime = value;
                    Changed = true;
                }
            }
        }

        public uint DelayTime
        {
            get
            {
                return delayTime;
            }
            set
            {
                if (delayTime != value)
                {
                    delayTime = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Each value goes through the property setters. Registry.GetValue returns null here when
        /// the value or key is absent, which marks an error but leaves that field at its default.
        /// Convert.ToBoolean reads a stored DWORD 0 as false and any nonzero value as true.
        /// </summary>
        private void ReadValuesFromRegistry()
        {
            object val;
            bool errorOccured = false;

            if ((val = Registry.GetValue(keyName, "UseExtIds0", null)) != null)
            {
                UseExtFrames = Convert.ToBoolean(val, CultureInfo.CurrentCulture);
            }
            else
            {
                errorOccured = true;
            }

            if ((val = Registry.GetValue(keyName, "RestartAtBusOff0", null)) != null)
            {
                RestartBusoff = Convert.ToBoolean(val, CultureInfo.CurrentCulture);
            }
            else
            {
                errorOccured = true;
            }

            if ((val = Registry.GetValue(keyName, "BaudRate0", null)) != null)
            {
                Baudrate = Convert.ToUInt32(val, CultureInfo.CurrentCulture);
            }
            else
            {
                errorOccured = true;
            }

            // A cycle time of 0 means frame limitation is off, and then WriteCycleMsgCnt0 is not
            // read at all. Example: WriteCycleTime0 = 10 and WriteCycleMsgCnt0 = 5 give
            // UseFrameLimitations true, CycleTime 10 and FrameCnt 5.
            if ((val = Registry.GetValue(keyName, "WriteCycleTime0", null)) != null)
            {
                if (Convert.ToUInt32(val, CultureInfo.CurrentCulture) > 0)
                {
                    CycleTime = Convert.ToUInt32(val, CultureInfo.CurrentCulture);
                    UseFrameLimitations = true;

                    if ((val = Registry.GetValue(keyName, "WriteCycleMsgCnt0", null)) != null)
                    {
                        FrameCnt = Convert.ToUInt32(val, CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        errorOccured = true;
                    }
                }
                else
                {
                    UseFrameLimitations = false;
                }
            }
            else
            {
                errorOccured = true;
            }


            // The delay follows the same rule: 0 turns it off and leaves DelayTime at its default
            // of 1, and any positive value turns it on.
            if ((val = Registry.GetValue(keyName, "WriteDelayTime0", null)) != null)
            {
                if (Convert.ToUInt32(val, CultureInfo.CurrentCulture) > 0)
                {
                    DelayTime = Convert.ToUInt32(val, CultureInfo.CurrentCulture);
                    UseDelayTime = true;
                }
                else
                {
                    UseDelayTime = false;
                }
            }
            else
            {
                errorOccured = true;
            }

            // This replaces whatever the setters above recorded, so loaded values that differ from
            // the defaults don't count as edits. A missing value forces the next save to write
            // every entry.
            Changed = errorOccured;
        }

        /// <summary>
        /// Writes all entries, not only edited ones, and stores each bool as DWORD 1 or 0.
        /// </summary>
        public void WriteValuesToRegistry()
        {
            if (!Changed)
            {
                return;
            }

            Registry.SetValue(keyName, "UseExtIds0", UseExtFrames, RegistryValueKind.DWord);
            Registry.SetValue(keyName, "RestartAtBusOff0", RestartBusoff, RegistryValueKind.DWord);
            Registry.SetValue(keyName, "BaudRate0", Baudrate, RegistryValueKind.DWord);
            // When limitation is off, the pair is stored as count 1 and time 0, and
            // ReadValuesFromRegistry reads that 0 as off. The current FrameCnt and CycleTime are
            // not stored in that case.
            if (UseFrameLimitations)
            {
                Registry.SetValue(keyName, "WriteCycleMsgCnt0", frameCnt, RegistryValueKind.DWord);
                Registry.SetValue(keyName, "WriteCycleTime0", CycleTime, RegistryValueKind.DWord);
            }
            else
            {
                Registry.SetValue(keyName, "WriteCycleMsgCnt0", 1, RegistryValueKind.DWord);
                Registry.SetValue(keyName, "WriteCycleTime0", 0, RegistryValueKind.DWord);
            }
            // A disabled delay is likewise stored as 0, and DelayTime is not kept.
            if (UseDelayTime)
            {
                Registry.SetValue(keyName, "WriteDelayTime0", DelayTime, RegistryValueKind.DWord);
            }
            else
            {
                Registry.SetValue(keyName, "WriteDelayTime0", 0, RegistryValueKind.DWord);
            }
        }
    }
}
