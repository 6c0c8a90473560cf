namespace VALVINOR.OPC.Monitor.Controls.Properties
{
	using System.Configuration;

	/// <summary>
	/// The views' settings (column widths, places and visibility, visible pages, scrolling, last folder), kept per
	/// user by the monitor's settings provider.
	/// </summary>
	[SettingsProvider(typeof(VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
	public sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[UserScopedSetting, DefaultSettingValue("7")]
		public int AlarmViewColumnActor_DisplayIdx { get { return (int)this["AlarmViewColumnActor_DisplayIdx"]; } set { this["AlarmViewColumnActor_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool AlarmViewColumnActor_Visible { get { return (bool)this["AlarmViewColumnActor_Visible"]; } set { this["AlarmViewColumnActor_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int AlarmViewColumnActor_Width { get { return (int)this["AlarmViewColumnActor_Width"]; } set { this["AlarmViewColumnActor_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("2")]
		public int AlarmViewColumnCondition_DisplayIdx { get { return (int)this["AlarmViewColumnCondition_DisplayIdx"]; } set { this["AlarmViewColumnCondition_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool AlarmViewColumnCondition_Visible { get { return (bool)this["AlarmViewColumnCondition_Visible"]; } set { this["AlarmViewColumnCondition_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int AlarmViewColumnCondition_Width { get { return (int)this["AlarmViewColumnCondition_Width"]; } set { this["AlarmViewColumnCondition_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("5")]
		public int AlarmViewColumnMessage_DisplayIdx { get { return (int)this["AlarmViewColumnMessage_DisplayIdx"]; } set { this["AlarmViewColumnMessage_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool AlarmViewColumnMessage_Visible { get { return (bool)this["AlarmViewColumnMessage_Visible"]; } set { this["AlarmViewColumnMessage_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int AlarmViewColumnMessage_Width { get { return (int)this["AlarmViewColumnMessage_Width"]; } set { this["AlarmViewColumnMessage_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("1")]
		public int AlarmViewColumnServer_DisplayIdx { get { return (int)this["AlarmViewColumnServer_DisplayIdx"]; } set { this["AlarmViewColumnServer_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool AlarmViewColumnServer_Visible { get { return (bool)this["AlarmViewColumnServer_Visible"]; } set { this["AlarmViewColumnServer_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int AlarmViewColumnServer_Width { get { return (int)this["AlarmViewColumnServer_Width"]; } set { this["AlarmViewColumnServer_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("4")]
		public int AlarmViewColumnSeverity_DisplayIdx { get { return (int)this["AlarmViewColumnSeverity_DisplayIdx"]; } set { this["AlarmViewColumnSeverity_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool AlarmViewColumnSeverity_Visible { get { return (bool)this["AlarmViewColumnSeverity_Visible"]; } set { this["AlarmViewColumnSeverity_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int AlarmViewColumnSeverity_Width { get { return (int)this["AlarmViewColumnSeverity_Width"]; } set { this["AlarmViewColumnSeverity_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("0")]
		public int AlarmViewColumnSource_DisplayIdx { get { return (int)this["AlarmViewColumnSource_DisplayIdx"]; } set { this["AlarmViewColumnSource_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool AlarmViewColumnSource_Visible { get { return (bool)this["AlarmViewColumnSource_Visible"]; } set { this["AlarmViewColumnSource_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int AlarmViewColumnSource_Width { get { return (int)this["AlarmViewColumnSource_Width"]; } set { this["AlarmViewColumnSource_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("3")]
		public int AlarmViewColumnSubcondition_DisplayIdx { get { return (int)this["AlarmViewColumnSubcondition_DisplayIdx"]; } set { this["AlarmViewColumnSubcondition_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool AlarmViewColumnSubcondition_Visible { get { return (bool)this["AlarmViewColumnSubcondition_Visible"]; } set { this["AlarmViewColumnSubcondition_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int AlarmViewColumnSubcondition_Width { get { return (int)this["AlarmViewColumnSubcondition_Width"]; } set { this["AlarmViewColumnSubcondition_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("6")]
		public int AlarmViewColumnTimestamp_DisplayIdx { get { return (int)this["AlarmViewColumnTimestamp_DisplayIdx"]; } set { this["AlarmViewColumnTimestamp_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool AlarmViewColumnTimestamp_Visible { get { return (bool)this["AlarmViewColumnTimestamp_Visible"]; } set { this["AlarmViewColumnTimestamp_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int AlarmViewColumnTimestamp_Width { get { return (int)this["AlarmViewColumnTimestamp_Width"]; } set { this["AlarmViewColumnTimestamp_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("6")]
		public int EventViewColumnActor_DisplayIdx { get { return (int)this["EventViewColumnActor_DisplayIdx"]; } set { this["EventViewColumnActor_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool EventViewColumnActor_Visible { get { return (bool)this["EventViewColumnActor_Visible"]; } set { this["EventViewColumnActor_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int EventViewColumnActor_Width { get { return (int)this["EventViewColumnActor_Width"]; } set { this["EventViewColumnActor_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("4")]
		public int EventViewColumnMessage_DisplayIdx { get { return (int)this["EventViewColumnMessage_DisplayIdx"]; } set { this["EventViewColumnMessage_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool EventViewColumnMessage_Visible { get { return (bool)this["EventViewColumnMessage_Visible"]; } set { this["EventViewColumnMessage_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int EventViewColumnMessage_Width { get { return (int)this["EventViewColumnMessage_Width"]; } set { this["EventViewColumnMessage_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("1")]
		public int EventViewColumnServer_DisplayIdx { get { return (int)this["EventViewColumnServer_DisplayIdx"]; } set { this["EventViewColumnServer_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool EventViewColumnServer_Visible { get { return (bool)this["EventViewColumnServer_Visible"]; } set { this["EventViewColumnServer_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int EventViewColumnServer_Width { get { return (int)this["EventViewColumnServer_Width"]; } set { this["EventViewColumnServer_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("3")]
		public int EventViewColumnSeverity_DisplayIdx { get { return (int)this["EventViewColumnSeverity_DisplayIdx"]; } set { this["EventViewColumnSeverity_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool EventViewColumnSeverity_Visible { get { return (bool)this["EventViewColumnSeverity_Visible"]; } set { this["EventViewColumnSeverity_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int EventViewColumnSeverity_Width { get { return (int)this["EventViewColumnSeverity_Width"]; } set { this["EventViewColumnSeverity_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("0")]
		public int EventViewColumnSource_DisplayIdx { get { return (int)this["EventViewColumnSource_DisplayIdx"]; } set { this["EventViewColumnSource_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool EventViewColumnSource_Visible { get { return (bool)this["EventViewColumnSource_Visible"]; } set { this["EventViewColumnSource_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int EventViewColumnSource_Width { get { return (int)this["EventViewColumnSource_Width"]; } set { this["EventViewColumnSource_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("5")]
		public int EventViewColumnTimestamp_DisplayIdx { get { return (int)this["EventViewColumnTimestamp_DisplayIdx"]; } set { this["EventViewColumnTimestamp_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool EventViewColumnTimestamp_Visible { get { return (bool)this["EventViewColumnTimestamp_Visible"]; } set { this["EventViewColumnTimestamp_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int EventViewColumnTimestamp_Width { get { return (int)this["EventViewColumnTimestamp_Width"]; } set { this["EventViewColumnTimestamp_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("2")]
		public int EventViewColumnType_DisplayIdx { get { return (int)this["EventViewColumnType_DisplayIdx"]; } set { this["EventViewColumnType_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool EventViewColumnType_Visible { get { return (bool)this["EventViewColumnType_Visible"]; } set { this["EventViewColumnType_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int EventViewColumnType_Width { get { return (int)this["EventViewColumnType_Width"]; } set { this["EventViewColumnType_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool EventsAutoScroll { get { return (bool)this["EventsAutoScroll"]; } set { this["EventsAutoScroll"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryAutoScroll { get { return (bool)this["HistoryAutoScroll"]; } set { this["HistoryAutoScroll"] = value; } }

		[UserScopedSetting, DefaultSettingValue("8")]
		public int HistoryViewColumnActor_DisplayIdx { get { return (int)this["HistoryViewColumnActor_DisplayIdx"]; } set { this["HistoryViewColumnActor_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryViewColumnActor_Visible { get { return (bool)this["HistoryViewColumnActor_Visible"]; } set { this["HistoryViewColumnActor_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int HistoryViewColumnActor_Width { get { return (int)this["HistoryViewColumnActor_Width"]; } set { this["HistoryViewColumnActor_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("3")]
		public int HistoryViewColumnCondition_DisplayIdx { get { return (int)this["HistoryViewColumnCondition_DisplayIdx"]; } set { this["HistoryViewColumnCondition_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryViewColumnCondition_Visible { get { return (bool)this["HistoryViewColumnCondition_Visible"]; } set { this["HistoryViewColumnCondition_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int HistoryViewColumnCondition_Width { get { return (int)this["HistoryViewColumnCondition_Width"]; } set { this["HistoryViewColumnCondition_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("6")]
		public int HistoryViewColumnMessage_DisplayIdx { get { return (int)this["HistoryViewColumnMessage_DisplayIdx"]; } set { this["HistoryViewColumnMessage_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryViewColumnMessage_Visible { get { return (bool)this["HistoryViewColumnMessage_Visible"]; } set { this["HistoryViewColumnMessage_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int HistoryViewColumnMessage_Width { get { return (int)this["HistoryViewColumnMessage_Width"]; } set { this["HistoryViewColumnMessage_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("1")]
		public int HistoryViewColumnServer_DisplayIdx { get { return (int)this["HistoryViewColumnServer_DisplayIdx"]; } set { this["HistoryViewColumnServer_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryViewColumnServer_Visible { get { return (bool)this["HistoryViewColumnServer_Visible"]; } set { this["HistoryViewColumnServer_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int HistoryViewColumnServer_Width { get { return (int)this["HistoryViewColumnServer_Width"]; } set { this["HistoryViewColumnServer_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("5")]
		public int HistoryViewColumnSeverity_DisplayIdx { get { return (int)this["HistoryViewColumnSeverity_DisplayIdx"]; } set { this["HistoryViewColumnSeverity_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryViewColumnSeverity_Visible { get { return (bool)this["HistoryViewColumnSeverity_Visible"]; } set { this["HistoryViewColumnSeverity_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int HistoryViewColumnSeverity_Width { get { return (int)this["HistoryViewColumnSeverity_Width"]; } set { this["HistoryViewColumnSeverity_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("0")]
		public int HistoryViewColumnSource_DisplayIdx { get { return (int)this["HistoryViewColumnSource_DisplayIdx"]; } set { this["HistoryViewColumnSource_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryViewColumnSource_Visible { get { return (bool)this["HistoryViewColumnSource_Visible"]; } set { this["HistoryViewColumnSource_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int HistoryViewColumnSource_Width { get { return (int)this["HistoryViewColumnSource_Width"]; } set { this["HistoryViewColumnSource_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("2")]
		public int HistoryViewColumnState_DisplayIdx { get { return (int)this["HistoryViewColumnState_DisplayIdx"]; } set { this["HistoryViewColumnState_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryViewColumnState_Visible { get { return (bool)this["HistoryViewColumnState_Visible"]; } set { this["HistoryViewColumnState_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int HistoryViewColumnState_Width { get { return (int)this["HistoryViewColumnState_Width"]; } set { this["HistoryViewColumnState_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("4")]
		public int HistoryViewColumnSubcondition_DisplayIdx { get { return (int)this["HistoryViewColumnSubcondition_DisplayIdx"]; } set { this["HistoryViewColumnSubcondition_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryViewColumnSubcondition_Visible { get { return (bool)this["HistoryViewColumnSubcondition_Visible"]; } set { this["HistoryViewColumnSubcondition_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int HistoryViewColumnSubcondition_Width { get { return (int)this["HistoryViewColumnSubcondition_Width"]; } set { this["HistoryViewColumnSubcondition_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("7")]
		public int HistoryViewColumnTimestamp_DisplayIdx { get { return (int)this["HistoryViewColumnTimestamp_DisplayIdx"]; } set { this["HistoryViewColumnTimestamp_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool HistoryViewColumnTimestamp_Visible { get { return (bool)this["HistoryViewColumnTimestamp_Visible"]; } set { this["HistoryViewColumnTimestamp_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int HistoryViewColumnTimestamp_Width { get { return (int)this["HistoryViewColumnTimestamp_Width"]; } set { this["HistoryViewColumnTimestamp_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("2")]
		public int ItemViewColumnDataType_DisplayIdx { get { return (int)this["ItemViewColumnDataType_DisplayIdx"]; } set { this["ItemViewColumnDataType_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool ItemViewColumnDataType_Visible { get { return (bool)this["ItemViewColumnDataType_Visible"]; } set { this["ItemViewColumnDataType_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int ItemViewColumnDataType_Width { get { return (int)this["ItemViewColumnDataType_Width"]; } set { this["ItemViewColumnDataType_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int ItemViewColumnName_Width { get { return (int)this["ItemViewColumnName_Width"]; } set { this["ItemViewColumnName_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("4")]
		public int ItemViewColumnQuality_DisplayIdx { get { return (int)this["ItemViewColumnQuality_DisplayIdx"]; } set { this["ItemViewColumnQuality_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool ItemViewColumnQuality_Visible { get { return (bool)this["ItemViewColumnQuality_Visible"]; } set { this["ItemViewColumnQuality_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int ItemViewColumnQuality_Width { get { return (int)this["ItemViewColumnQuality_Width"]; } set { this["ItemViewColumnQuality_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("3")]
		public int ItemViewColumnServer_DisplayIdx { get { return (int)this["ItemViewColumnServer_DisplayIdx"]; } set { this["ItemViewColumnServer_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool ItemViewColumnServer_Visible { get { return (bool)this["ItemViewColumnServer_Visible"]; } set { this["ItemViewColumnServer_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int ItemViewColumnServer_Width { get { return (int)this["ItemViewColumnServer_Width"]; } set { this["ItemViewColumnServer_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("5")]
		public int ItemViewColumnTimestamp_DisplayIdx { get { return (int)this["ItemViewColumnTimestamp_DisplayIdx"]; } set { this["ItemViewColumnTimestamp_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool ItemViewColumnTimestamp_Visible { get { return (bool)this["ItemViewColumnTimestamp_Visible"]; } set { this["ItemViewColumnTimestamp_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int ItemViewColumnTimestamp_Width { get { return (int)this["ItemViewColumnTimestamp_Width"]; } set { this["ItemViewColumnTimestamp_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("1")]
		public int ItemViewColumnValue_DisplayIdx { get { return (int)this["ItemViewColumnValue_DisplayIdx"]; } set { this["ItemViewColumnValue_DisplayIdx"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool ItemViewColumnValue_Visible { get { return (bool)this["ItemViewColumnValue_Visible"]; } set { this["ItemViewColumnValue_Visible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int ItemViewColumnValue_Width { get { return (int)this["ItemViewColumnValue_Width"]; } set { this["ItemViewColumnValue_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("")]
		public string LastUsedSavePath { get { return (string)this["LastUsedSavePath"]; } set { this["LastUsedSavePath"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool PageAlarmViewVisible { get { return (bool)this["PageAlarmViewVisible"]; } set { this["PageAlarmViewVisible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool PageEventViewVisible { get { return (bool)this["PageEventViewVisible"]; } set { this["PageEventViewVisible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool PageHistoryViewVisible { get { return (bool)this["PageHistoryViewVisible"]; } set { this["PageHistoryViewVisible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool PageItemViewVisible { get { return (bool)this["PageItemViewVisible"]; } set { this["PageItemViewVisible"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int PropertiesWindowColumnProperty_Width { get { return (int)this["PropertiesWindowColumnProperty_Width"]; } set { this["PropertiesWindowColumnProperty_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("100")]
		public int PropertiesWindowColumnValue_Width { get { return (int)this["PropertiesWindowColumnValue_Width"]; } set { this["PropertiesWindowColumnValue_Width"] = value; } }

		[UserScopedSetting, DefaultSettingValue("Project")]
		public string DefaultProjectName { get { return (string)this["DefaultProjectName"]; } set { this["DefaultProjectName"] = value; } }

		[UserScopedSetting, DefaultSettingValue("")]
		public string RecentFile1 { get { return (string)this["RecentFile1"]; } set { this["RecentFile1"] = value; } }

		[UserScopedSetting, DefaultSettingValue("")]
		public string RecentFile2 { get { return (string)this["RecentFile2"]; } set { this["RecentFile2"] = value; } }

		[UserScopedSetting, DefaultSettingValue("")]
		public string RecentFile3 { get { return (string)this["RecentFile3"]; } set { this["RecentFile3"] = value; } }

		[UserScopedSetting, DefaultSettingValue("")]
		public string RecentFile4 { get { return (string)this["RecentFile4"]; } set { this["RecentFile4"] = value; } }

		[UserScopedSetting, DefaultSettingValue("")]
		public string RecentFile5 { get { return (string)this["RecentFile5"]; } set { this["RecentFile5"] = value; } }
	}
}
