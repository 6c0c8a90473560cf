namespace VALVINOR.OPC.Monitor.Auxiliaries.Properties
{
	using System.Configuration;

	/// <summary>
	/// The monitor's options, kept per user by <see cref="CustomSettingsProvider"/>.
	/// </summary>
	[SettingsProvider(typeof(CustomSettingsProvider))]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool ShowOpcProperties { get { return (bool)this["ShowOpcProperties"]; } set { this["ShowOpcProperties"] = value; } }

		[UserScopedSetting, DefaultSettingValue("ActiveWhenExpanded")]
		public string DefaultFolderRefreshMode { get { return (string)this["DefaultFolderRefreshMode"]; } set { this["DefaultFolderRefreshMode"] = value; } }

		[UserScopedSetting, DefaultSettingValue("1000")]
		public int DefaultFolderUpdateRate { get { return (int)this["DefaultFolderUpdateRate"]; } set { this["DefaultFolderUpdateRate"] = value; } }

		[UserScopedSetting, DefaultSettingValue("1000")]
		public int EventsNumberEntries { get { return (int)this["EventsNumberEntries"]; } set { this["EventsNumberEntries"] = value; } }

		[UserScopedSetting, DefaultSettingValue("1000")]
		public int HistoryNumberEntries { get { return (int)this["HistoryNumberEntries"]; } set { this["HistoryNumberEntries"] = value; } }

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool HistoryAutoLog { get { return (bool)this["HistoryAutoLog"]; } set { this["HistoryAutoLog"] = value; } }

		[UserScopedSetting, DefaultSettingValue("10")]
		public int HistoryLogSize { get { return (int)this["HistoryLogSize"]; } set { this["HistoryLogSize"] = value; } }

		[UserScopedSetting, DefaultSettingValue("")]
		public string HelpSystemLanguage { get { return (string)this["HelpSystemLanguage"]; } set { this["HelpSystemLanguage"] = value; } }
	}
}
