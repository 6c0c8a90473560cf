/*
 * Groups static helpers for byte-order swapping, byte and ANSI string conversion, module version
 * comparison and runtime feature lookup, together with a diagnostics path. DefineOutputLocation
 * reads an INI file next to the executable and stores the chosen output flags in a shared static
 * field. TraceError and TraceException read that field and send text to the debug trace, a message
 * box, a lazily created logger, or any mix of these. Helpers that catch exceptions pass them to
 * TraceException and return a fallback value instead of throwing.
 */
namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    using VALVINOR.TechnologyGuarding.Utility.Enums;
    using VALVINOR.TechnologyGuarding.Utility.Interop;
    using VALVINOR.TechnologyGuarding.Utility.Logging;
    using VALVINOR.TechnologyGuarding.Utility.Versions;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Holds only static members. Every tracing call shares the outputLocation and diagLogger
    /// fields below.
    /// </summary>
    public sealed class Statics
    {
        /// <summary>
        /// Flags that decide where tracing goes. The initial File value holds until
        /// DefineOutputLocation finds the INI file, so until then traces go only to the logger.
        /// </summary>
        private static OutputLocation outputLocation = OutputLocation.File;
        /// <summary>
        /// Becomes true only after an INI file has been read. If no file was found, it stays false
        /// and the next call to DefineOutputLocation looks again.
        /// </summary>
        private static bool outputLocationDefined;
        /// <summary>
        /// Backing field for the Logger property. It is created on first use rather than when the
        /// class loads.
        /// </summary>
        private static Logger diagLogger;

        /// <summary>
        /// Tracing does not call this method itself, so it must run before tracing to have any
        /// effect.
        /// </summary>
        internal static void DefineOutputLocation()
        {
            FileInfo info;
            string path;
            if (!outputLocationDefined)
            {
                // Resets to File on every attempt, so a later call without the INI file still
                // leaves the default in place.
                outputLocation = OutputLocation.File;
                try
                {
                    info = new FileInfo(Application.ExecutablePath);
                    path = string.Format(@"{0}\VALVINOR.AN.Diagnostics.ini", info.DirectoryName);
                    if (File.Exists(path))
                    {
                        // The default 8 is the value of OutputLocation.File, so a missing key
                        // keeps file logging. The stored integer is cast directly to the flags
                        // enum, so for example 9 means DebugWindow plus File.
                        outputLocation = (OutputLocation) IniFile.GetIntValue(path, "Diagnostics", "OutputLocation", 8);
                        outputLocationDefined = true;
                    }
                }
                catch (Exception exception)
                {
                    // The location is forced to DebugWindow here, so a failure while reading the
                    // setting is still shown even though no configured location exists yet.
                    TraceException(exception, OutputLocation.DebugWindow);
                }
            }
        }

        /// <summary>
        /// Null or empty arguments become "0.00.0" before parsing. A string that parses to
        /// BRModuleVersion.Empty throws ArgumentException.
        /// </summary>
        public static int CompareModuleVersions(string pModuleVersion1, string pModuleVersion2)
        {
            BRModuleVersion version;
            BRModuleVersion version2;
            if ((pModuleVersion1 == null) || (pModuleVersion1 == string.Empty))
            {
                pModuleVersion1 = "0.00.0";
            }
            if ((pModuleVersion2 == null) || (pModuleVersion2 == string.Empty))
            {
                pModuleVersion2 = "0.00.0";
            }
            version = new BRModuleVersion(pModuleVersion1);
            version2 = new BRModuleVersion(pModuleVersion2);
            if (version == BRModuleVersion.Empty)
            {
                throw new ArgumentException("The given B&R module version is not well formated.", pModuleVersion1);
            }
            if (version2 == BRModuleVersion.Empty)
            {
                throw new ArgumentException("The given B&R module version is not well formated.", pModuleVersion2);
            }
            // The second version is compared against the first, so the sign is that of
            // BRModuleVersion.CompareTo with the arguments in reverse order.
            return version2.CompareTo(version);
        }

        /// <summary>
        /// Reads exactly pLength bytes as ANSI characters. The bytes are staged in unmanaged memory
        /// because PtrToStringAnsi reads from a pointer. On any failure, such as pLength larger
        /// than the array, the exception is traced and an empty string is returned.
        /// </summary>
        public static string ConvertByteArrayToString(byte[] pValue, int pLength)
        {
            string text = string.Empty;
            IntPtr destination = IntPtr.Zero;
            try
            {
                destination = Marshal.AllocHGlobal(pLength);
                Marshal.Copy(pValue, 0, destination, pLength);
                // The explicit length makes the result exactly pLength characters, so it does not
                // stop at the first zero byte.
                text = Marshal.PtrToStringAnsi(destination, pLength);
            }
            catch (Exception exception)
            {
                TraceException(exception, OutputLocation.None);
                text = string.Empty;
            }
            finally
            {
                // Runs on both paths, so the unmanaged buffer is released even when the copy
                // throws.
                Marshal.FreeHGlobal(destination);
            }
            return text;
        }

        /// <summary>
        /// Each character becomes one byte holding its low 8 bits, so in the default unchecked
        /// context U+00E9 gives 0xE9 and U+20AC gives 0xAC. A null string throws inside the try, is
        /// traced, and the method returns null.
        /// </summary>
        public static byte[] ConvertStringToByteArray(string pValue)
        {
            char[] chArray;
            byte[] buffer;
            int index;
            try
            {
                chArray = pValue.ToCharArray();
                buffer = new byte[chArray.Length];
                index = 0;
                while (index < chArray.Length)
                {
                    buffer[index] = (byte) chArray[index];
                    index++;
                }
                return buffer;
            }
            catch (Exception exception)
            {
                TraceException(exception, OutputLocation.None);
                return null;
            }
        }

        /// <summary>
        /// Reverses the eight bytes of the IEEE bit pattern, so 0x0102030405060708 becomes
        /// 0x0807060504030201. The masks do not overlap, so adding the shifted parts gives the same
        /// result as OR-ing them.
        /// </summary>
        public static double SwapDouble(double pValue)
        {
            ulong bits = (ulong) BitConverter.DoubleToInt64Bits(pValue);
            return BitConverter.Int64BitsToDouble((long) (((bits & 0xffUL) << 0x38) + ((bits & 0xff00UL) << 0x28) + ((bits & 0xff0000UL) << 0x18) + ((bits & 0xff000000UL) << 8) + ((bits & 0xff00000000UL) >> 8) + ((bits & 0xff0000000000UL) >> 0x18) + ((bits & 0xff000000000000UL) >> 40) + ((bits & 0xff00000000000000UL) >> 0x38)));
        }

        public static float SwapFloat(float pValue)
        {
            // The float is round-tripped through GetBytes so that its raw bits can be handled as a
            // uint, avoiding a numeric conversion.
            uint bits = BitConverter.ToUInt32(BitConverter.GetBytes(pValue), 0);
            uint swapped = ((bits & 0xffU) << 0x18) + ((bits & 0xff00U) << 8) + ((bits & 0xff0000U) >> 8) + ((bits & 0xff000000U) >> 0x18);
            return BitConverter.ToSingle(BitConverter.GetBytes(swapped), 0);
        }

        /// <summary>
        /// Reverses four bytes, so 0x11223344 becomes 0x44332211. The top mask is a long literal,
        /// so the high byte is shifted as a 64-bit value and its sign bit is not carried into the
        /// result.
        /// </summary>
        public static int SwapInt(int pValue)
        {
            return ((((0 + ((pValue & 0xff) << 0x18)) + ((pValue & 0xff00) << 8)) + ((pValue & 0xff0000) >> 8)) + ((int) ((pValue & 0xff000000L) >> 0x18)));
        }

        /// <summary>
        /// Swaps the two bytes. For -2 (0xFFFE), 0xFE shifted left by 8 and cast to short gives
        /// -512. The sign-extended value masked with 0xFF00 and shifted right gives 255. The sum is
        /// -257, which is 0xFEFF.
        /// </summary>
        public static short SwapShort(short pValue)
        {
            return (short) (((short) (0 + ((pValue & 0xff) << 8))) + ((pValue & 0xff00) >> 8));
        }

        /// <summary>
        /// Unsigned four-byte reversal, so 0xAABBCCDD becomes 0xDDCCBBAA. No sign handling is
        /// needed.
        /// </summary>
        public static uint SwapUInt(uint pValue)
        {
            return ((((0 + ((pValue & 0xff) << 0x18)) + ((pValue & 0xff00) << 8)) + ((pValue & 0xff0000) >> 8)) + ((pValue & 0xff000000) >> 0x18));
        }

        /// <summary>
        /// Unsigned two-byte swap, so 0x1234 becomes 0x3412.
        /// </summary>
        public static ushort SwapUShort(ushort pValue)
        {
            return (ushort) (((ushort) (0 + ((pValue & 0xff) << 8))) + ((pValue & 0xff00) >> 8));
        }

        /// <summary>
        /// Maps a runtime version string and target type to a single profiler flag. The result is
        /// None for a null or empty string, an unparsable version, a target type not listed, or any
        /// exception.
        /// </summary>
        public static AutomationRuntimeFeatures GetARVersionFeatures(string pRuntimeversion, TargetType pTargetType)
        {
            AutomationRuntimeFeatures features = AutomationRuntimeFeatures.None;
            if (!string.IsNullOrEmpty(pRuntimeversion))
            {
                try
                {
                    int major = -1;
                    int minor = -1;
                    int release = -1;
                    // A four-character version gets a dot after its second character, so "2854"
                    // becomes "28.54" before parsing.
                    if (pRuntimeversion.Length == 4)
                    {
                        pRuntimeversion = pRuntimeversion.Insert(2, ".");
                    }
                    ARVersion version = new ARVersion(pRuntimeversion);
                    if (version == ARVersion.Empty)
                    {
                        return features;
                    }
                    major = version.Major;
                    minor = version.Minor;
                    release = (ushort) version.Release;
                    switch (pTargetType)
                    {
                        case TargetType.SG4:
                            // A 0.0 version is given the highest flag here, and the SGC branch
                            // does the same.
                            if ((major == 0) && (minor == 0))
                            {
                                features |= AutomationRuntimeFeatures.ProfilerVersion4002;
                            }
                            else if (major >= 3)
                            {
                                // From major version 3 upward only the release number matters.
                                // Release 0 or 1 gives 4001, and any higher release gives 4002.
                                if (release <= 1)
                                {
                                    features |= AutomationRuntimeFeatures.ProfilerVersion4001;
                                }
                                else
                                {
                                    features |= AutomationRuntimeFeatures.ProfilerVersion4002;
                                }
                            }
                            else if (major == 2)
                            {
                                // Minor bands for major version 2 are tested from the highest
                                // down, and the flags do not rise with the minor number. For
                                // example, 2.90 gives 4001, 2.82 gives 3000, 2.76 gives 4001, 2.72
                                // gives 3000 and 2.65 gives 2000.
                                if (minor > 85)
                                {
                                    features |= AutomationRuntimeFeatures.ProfilerVersion4001;
                                }
                                else if (minor == 85)
                                {
                                    // At minor 85, only release 1 gives 4000. Every other release
                                    // gives 4001.
                                    if (release == 1)
                                    {
                                        features |= AutomationRuntimeFeatures.ProfilerVersion4000;
                                    }
                                    else
                                    {
                                        features |= AutomationRuntimeFeatures.ProfilerVersion4001;
                                    }
                                }
                                else if (minor > 80)
                                {
                                    features |= AutomationRuntimeFeatures.ProfilerVersion3000;
                                }
                                else if (minor == 80)
                                {
                                    // At minor 80, release 5 or higher gives 3000, so 2.80.4 still
                                    // gives 2000.
                                    if (release >= 5)
                                    {
                                        features |= AutomationRuntimeFeatures.ProfilerVersion3000;
                                    }
                                    else
                                    {
                                        features |= AutomationRuntimeFeatures.ProfilerVersion2000;
                                    }
                                }
                                else if (minor > 73)
                                {
                                    features |= AutomationRuntimeFeatures.ProfilerVersion4001;
                                }
                                else if (minor == 73)
                                {
                                    // At minor 73, release 3 or higher gives 4001, and lower
                                    // releases give 4000.
                                    if (release >= 3)
                                    {
                                        features |= AutomationRuntimeFeatures.ProfilerVersion4001;
                                    }
                                    else
                                    {
                                        features |= AutomationRuntimeFeatures.ProfilerVersion4000;
                                    }
                                }
                                else if (minor > 70)
                                {
                                    features |= AutomationRuntimeFeatures.ProfilerVersion3000;
                                }
                                else if (minor == 70)
                                {
                                    // At minor 70, release 14 or higher gives 3000, and anything
                                    // lower gives 2000.
                                    if (release >= 14)
                                    {
                                        features |= AutomationRuntimeFeatures.ProfilerVersion3000;
                                    }
                                    else
                                    {
                                        features |= AutomationRuntimeFeatures.ProfilerVersion2000;
                                    }
                                }
                                else
                                {
                                    features |= AutomationRuntimeFeatures.ProfilerVersion2000;
                                }
                            }
                            else
                            {
                                // Major versions below 2, other than 0.0, fall back to the lowest
                                // flag.
                                features |= AutomationRuntimeFeatures.ProfilerVersion2000;
                            }
                            break;

                        case TargetType.SGC:
                            if ((major == 0) && (minor == 0))
                            {
                                features |= AutomationRuntimeFeatures.ProfilerVersion4002;
                            }
                            else if ((major >= 2) && (minor >= 0))
                            {
                                features |= AutomationRuntimeFeatures.ProfilerVersion4001;
                            }
                            else
                            {
                                features |= AutomationRuntimeFeatures.ProfilerVersion2000;
                            }
                            break;

                        // SG3 targets get ProfilerVersion2000 whatever the version number.
                        case TargetType.SG3:
                            features |= AutomationRuntimeFeatures.ProfilerVersion2000;
                            break;
                    }
                }
                catch (Exception exception)
                {
                    TraceException(exception, OutputLocation.None);
                    features = AutomationRuntimeFeatures.None;
                }
            }
            return features;
        }

        /// <summary>
        /// Uses this assembly's title and version as the source labels.
        /// </summary>
        internal static void TraceError(string pErrorText)
        {
            TraceError(pErrorText, AssemblyTitle, AssemblyVersion);
        }

        /// <summary>
        /// Uses only the configured outputLocation and has no per-call override. Null or empty text
        /// writes nothing. Missing labels are replaced with placeholders before any output is
        /// written.
        /// </summary>
        public static void TraceError(string pErrorText, string pAssemblyTitle, string pAssemblyVersion)
        {
            OutputLocation outputLocation = Statics.outputLocation;
            if (!string.IsNullOrEmpty(pErrorText))
            {
                if (string.IsNullOrEmpty(pAssemblyTitle))
                {
                    pAssemblyTitle = "Unknown Title";
                }
                if (string.IsNullOrEmpty(pAssemblyVersion))
                {
                    pAssemblyVersion = "0.0.0.0";
                }
                // The three flags are tested independently, so a combined value such as 11 writes
                // to the debug trace, the dialog and the file in that order.
                bool toDebugWindow = (outputLocation & OutputLocation.DebugWindow) == OutputLocation.DebugWindow;
                bool toDialog = (outputLocation & OutputLocation.Dialog) == OutputLocation.Dialog;
                bool toFile = (outputLocation & OutputLocation.File) == OutputLocation.File;
                if (toDebugWindow)
                {
                    Trace.WriteLine(string.Format("<-- [{0}]: {1}: {2} -->", pAssemblyTitle, DateTime.Now.ToString("F"), pErrorText));
                }
                if (toDialog)
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("An error has occurred but the program can be continued.\r\n");
                    builder.Append("More exact information:\r\n");
                    builder.Append(pErrorText);
                    // The caption is built from this assembly's own title and version, not from
                    // the passed-in pair that the other two outputs use.
                    string caption = AssemblyTitle + "(" + AssemblyVersion + ")";
                    MessageBox.Show(builder.ToString(), caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                if (toFile)
                {
                    StringBuilder builder2 = new StringBuilder();
                    builder2.AppendFormat("{0} (Version {1}): Begin of error information\r\n", pAssemblyTitle, pAssemblyVersion);
                    builder2.AppendFormat("Entry Date: {0}\r\n", DateTime.Now.ToString("F"));
                    builder2.AppendFormat("{0}\r\n", pErrorText);
                    builder2.AppendFormat("{0} (Version {1}): End of error information\r\n", pAssemblyTitle, pAssemblyVersion);
                    // File entries from TraceError are logged at Debug level, while TraceException
                    // uses Error.
                    Logger.Write(builder2.ToString(), LoggingType.Debug);
                }
            }
        }

        internal static void TraceException(object pException, OutputLocation pLocation = OutputLocation.None)
        {
            TraceException(pException, AssemblyTitle, AssemblyVersion, pLocation);
        }

        /// <summary>
        /// A non-None pLocation replaces the configured location rather than adding to it, so
        /// passing DebugWindow when File is configured writes only to the debug trace. A null
        /// exception writes nothing.
        /// </summary>
        public static void TraceException(object pException, string pAssemblyTitle, string pAssemblyVersion, OutputLocation pLocation = OutputLocation.None)
        {
            OutputLocation location = Statics.outputLocation;
            if (pLocation != OutputLocation.None)
            {
                location = pLocation;
            }
            if (pException != null)
            {
                if (string.IsNullOrEmpty(pAssemblyTitle))
                {
                    pAssemblyTitle = "Unknown Title";
                }
                if (string.IsNullOrEmpty(pAssemblyVersion))
                {
                    pAssemblyVersion = "0.0.0.0";
                }
                // The text comes from RendererMap.FindAndRender, so pException can be any object
                // that the renderer map handles, not only an Exception.
                string exceptionText = RendererMap.FindAndRender(pException);
                bool toDebugWindow = (location & OutputLocation.DebugWindow) == OutputLocation.DebugWindow;
                bool toDialog = (location & OutputLocation.Dialog) == OutputLocation.Dialog;
                bool toFile = (location & OutputLocation.File) == OutputLocation.File;
                if (toDebugWindow)
                {
                    Trace.WriteLine(string.Format("<-- {0} (Version {1}): Begin of exception information -->", pAssemblyTitle, pAssemblyVersion));
                    Trace.WriteLine(string.Format("Entry Date: {0}", DateTime.Now.ToString("F")));
                    Trace.WriteLine(exceptionText);
                    Trace.WriteLine(string.Format("<-- {0} (Version {1}): End of exception information -->", pAssemblyTitle, pAssemblyVersion));
                }
                if (toDialog)
                {
                    StringBuilder builder2 = new StringBuilder();
                    builder2.Append("An unexpected error has occurred but the program can be continued.\r\n");
                    builder2.Append("More exact information:\r\n");
                    builder2.Append(exceptionText);
                    string caption = string.Format("{0} (Version {1})", pAssemblyTitle, pAssemblyVersion);
                    // The dialog only needs OK to be acknowledged and then returns, so the caller
                    // carries on after the user dismisses it.
                    MessageBox.Show(builder2.ToString(), caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                if (toFile)
                {
                    StringBuilder builder = new StringBuilder();
                    builder.AppendFormat("{0} (Version {1}): Begin of exception information\r\n", pAssemblyTitle, pAssemblyVersion);
                    builder.AppendFormat("Entry Date: {0}\r\n", DateTime.Now.ToString("F"));
                    builder.AppendFormat("{0}\r\n", exceptionText);
                    builder.AppendFormat("{0} (Version {1}): End of exception information\r\n", pAssemblyTitle, pAssemblyVersion);
                    Logger.Write(builder.ToString(), LoggingType.Error);
                }
            }
        }

        /// <summary>
        /// Returns the assembly title attribute if it is present and not empty. Otherwise it
        /// returns the file name, without extension, of the executing assembly's CodeBase. A null
        /// Title passes the empty check and is returned as null, which the trace methods then
        /// replace with "Unknown Title".
        /// </summary>
        private static string AssemblyTitle
        {
            get
            {
                object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (customAttributes.Length > 0)
                {
                    AssemblyTitleAttribute attribute = (AssemblyTitleAttribute) customAttributes[0];
                    if (attribute.Title != string.Empty)
                    {
                        return attribute.Title;
                    }
                }
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// The version belongs to the executing assembly, meaning this library rather than the host
        /// application.
        /// </summary>
        private static string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// The logger is created on first access under the fixed name "VALVINOR.AN.Diagnostics" and
        /// then cached in diagLogger for later calls.
        /// </summary>
        private static Logger Logger
        {
            get
            {
                if (diagLogger == null)
                {
                    diagLogger = Logger.GetLogger("VALVINOR.AN.Diagnostics");
                }
                return diagLogger;
            }
        }

        /// <summary>
        /// Powers of two, so values can be combined. GetARVersionFeatures sets at most one of them.
        /// </summary>
        [Flags]
        public enum AutomationRuntimeFeatures : uint
        {
            None = 0,
            ProfilerVersion2000 = 1,
            ProfilerVersion3000 = 2,
            ProfilerVersion4000 = 4,
            ProfilerVersion4001 = 8,
            ProfilerVersion4002 = 0x10
        }

        /// <summary>
        /// Tested bit by bit in the trace methods. File is 8, which matches the default used when
        /// reading the INI value.
        /// </summary>
        [Flags]
        public enum OutputLocation : uint
        {
            None = 0,
            DebugWindow = 1,
            Dialog = 2,
            File = 8
        }
    }
}
