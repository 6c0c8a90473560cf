using VALVINOR.OPC.Monitor.Auxiliaries.Properties;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	///<summary>
	///Provides read access to the persistent settings in user.config
	///</summary>
	public static class Settings
	{
		///<summary>
		///Gets whether to show OPC properties in an additional root node
		///</summary>
		public static bool ShowOpcProperties
		{
			get
			{
				return Properties.Settings.Default.ShowOpcProperties;
			}
		}

		///<summary>
		///Gets the default folder refresh mode
		///</summary>
		public static Enums.FolderRefreshMode DefaultFolderRefreshMode
		{
			get
			{
				// The stored value is compared by its string form, so any text that is not one of
				// the two named modes becomes ActiveWhenExpanded.
				if (Properties.Settings.Default.DefaultFolderRefreshMode.ToString() == Enums.FolderRefreshMode.AlwaysActive.ToString())
				{
					return Enums.FolderRefreshMode.AlwaysActive;
				}
				else if (Properties.Settings.Default.DefaultFolderRefreshMode.ToString() == Enums.FolderRefreshMode.AlwaysIdle.ToString())
				{
					return Enums.FolderRefreshMode.AlwaysIdle;
				}
				else
				{
					return Enums.FolderRefreshMode.ActiveWhenExpanded;
				}
			}
		}

		///<summary>
		///Gets the default folder update rate
		///</summary>
		public static int DefaultFolderUpdateRate
		{
			get
			{
				// These values are returned exactly as stored, with no range check; callers have
				// to cope with zero or negative sizes and rates.
				return Properties.Settings.Default.DefaultFolderUpdateRate;
			}
		}

		///<summary>
		///Gets the size of the events entry buffer for an individual checked event item
		///</summary>
		public static int EventsNumberEntries
		{
			get
			{
				return Properties.Settings.Default.EventsNumberEntries;
			}
		}

		///<summary>
		///Gets the size of the history entry buffer for an individual checked history item
		///</summary>
		public static int HistoryNumberEntries
		{
			get
			{
				return Properties.Settings.Default.HistoryNumberEntries;
			}
		}

		///<summary>
		///Gets whether the history should be logged to file
		///</summary>
		public static bool HistoryAutoLog
		{
			get
			{
				return Properties.Settings.Default.HistoryAutoLog;
			}
		}

		///<summary>
		///Gets the history log file size
		///</summary>
		public static int HistoryLogSize
		{
			get
			{
				return Properties.Settings.Default.HistoryLogSize;
			}
		}

		///<summary>
		///Gets the currently chosen help system language
		///</summary>
		public static string HelpSystemLanguage
		{
			get
			{
				return Properties.Settings.Default.HelpSystemLanguage;
			}
		}
	}
}
