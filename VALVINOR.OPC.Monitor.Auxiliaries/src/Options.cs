using System.Windows.Forms;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	/// <summary>
	/// This class provides the common options
	/// </summary>
	public class Options
	{
		/// <summary>
		/// Gets or sets the update rate
		/// </summary>
		/// <remarks>The update rate is limited to the range from 50 to 10000 ms</remarks>
		public static int UpdateRate
		{
			get
			{
				return updateRate;
			}
			set
			{
				// Values outside 50 to 10000 ms are ignored without any error, and the previous
				// rate stays in effect.
				if (value >= 50 && value <= 10000)
				{
					updateRate = value;
				}
			}
		}

		/// <summary>
		/// Gets whether recursive operations (batch activation) should be defaulted to Yes
		/// </summary>
		public static DefaultYesNo DefaultRecursiveOperation
		{
			get
			{
				return defaultRecursiveOperation;
			}
		}

		/// <summary>
		/// Gets and sets whether the error's log level should be logged
		/// </summary>
		public static bool LogError
		{
			get
			{
				return logging[(int)LogLevel.Error];
			}
			set
			{
				logging[(int)LogLevel.Error] = value;
			}
		}

		/// <summary>
		/// Gets and sets whether the info's log level should be logged
		/// </summary>
		public static bool LogInfo
		{
			get
			{
				return logging[(int)LogLevel.Info];
			}
			set
			{
				logging[(int)LogLevel.Info] = value;
			}
		}

		/// <summary>
		/// Gets and sets whether the debug's log level should be logged
		/// </summary>
		public static bool LogDebug
		{
			get
			{
				return logging[(int)LogLevel.Debug];
			}
			set
			{
				logging[(int)LogLevel.Debug] = value;
			}
		}

		/// <summary>
		/// Gets and sets whether the data's log level should be logged
		/// </summary>
		public static bool LogData
		{
			get
			{
				return logging[(int)LogLevel.Data];
			}
			set
			{
				logging[(int)LogLevel.Data] = value;
			}
		}

		/// <summary>
		/// Gets and sets whether logging should also occur in debug output
		/// </summary>
		public static bool DebugPrint
		{
			get
			{
				return debugPrint;
			}
			set
			{
				debugPrint = value;
			}
		}
		
		private static int				updateRate                   = 1000;
		private static DefaultYesNo		defaultRecursiveOperation    = DefaultYesNo.Ask;
		/// <summary>
		/// There is one flag per LogLevel, indexed by its numeric value; adding a level means
		/// growing this array, or Logger.AddMessage will index out of range.
		/// </summary>
		internal static bool[]			logging                      = new bool[] {true, true, true, true};
		private static bool             debugPrint					 = true;
	}
}
