namespace VALVINOR.OPC.Monitor.Controls.Properties
{
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// The views' strings and icons (Resources.resx; the icons are blank placeholders).
	/// </summary>
	public class Resources
	{
		private static ResourceManager resourceMan;

		public static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("VALVINOR.OPC.Monitor.Controls.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		public static CultureInfo Culture { get; set; }

		public static string AlarmViewColumns { get { return ResourceManager.GetString("AlarmViewColumns", Culture); } }
		public static string AlarmViewColumns_Tooltip { get { return ResourceManager.GetString("AlarmViewColumns_Tooltip", Culture); } }
		public static string AutoScroll { get { return ResourceManager.GetString("AutoScroll", Culture); } }
		public static string AutoScroll_Tooltip { get { return ResourceManager.GetString("AutoScroll_Tooltip", Culture); } }
		public static string ContextMenuCollapseAll { get { return ResourceManager.GetString("ContextMenuCollapseAll", Culture); } }
		public static string ContextMenuCollapseAll_Tooltip { get { return ResourceManager.GetString("ContextMenuCollapseAll_Tooltip", Culture); } }
		public static string ContextMenuCollapseChildren { get { return ResourceManager.GetString("ContextMenuCollapseChildren", Culture); } }
		public static string ContextMenuCollapseChildren_Tooltip { get { return ResourceManager.GetString("ContextMenuCollapseChildren_Tooltip", Culture); } }
		public static string ContextMenuCollapseSelected { get { return ResourceManager.GetString("ContextMenuCollapseSelected", Culture); } }
		public static string ContextMenuCollapseSelected_Tooltip { get { return ResourceManager.GetString("ContextMenuCollapseSelected_Tooltip", Culture); } }
		public static string ContextMenuExpandAll { get { return ResourceManager.GetString("ContextMenuExpandAll", Culture); } }
		public static string ContextMenuExpandAll_Tooltip { get { return ResourceManager.GetString("ContextMenuExpandAll_Tooltip", Culture); } }
		public static string ContextMenuExpandChildren { get { return ResourceManager.GetString("ContextMenuExpandChildren", Culture); } }
		public static string ContextMenuExpandChildren_Tooltip { get { return ResourceManager.GetString("ContextMenuExpandChildren_Tooltip", Culture); } }
		public static string ContextMenuExpandCollapse { get { return ResourceManager.GetString("ContextMenuExpandCollapse", Culture); } }
		public static string ContextMenuExpandCollapse_Tooltip { get { return ResourceManager.GetString("ContextMenuExpandCollapse_Tooltip", Culture); } }
		public static string ContextMenuExpandSelected { get { return ResourceManager.GetString("ContextMenuExpandSelected", Culture); } }
		public static string ContextMenuExpandSelected_Tooltip { get { return ResourceManager.GetString("ContextMenuExpandSelected_Tooltip", Culture); } }
		public static string EventViewColumns { get { return ResourceManager.GetString("EventViewColumns", Culture); } }
		public static string EventViewColumns_Tooltip { get { return ResourceManager.GetString("EventViewColumns_Tooltip", Culture); } }
		public static string FileHandling_WrongFileVersion { get { return ResourceManager.GetString("FileHandling_WrongFileVersion", Culture); } }
		public static string HistoryExtension { get { return ResourceManager.GetString("HistoryExtension", Culture); } }
		public static string HistoryViewColumnActorId { get { return ResourceManager.GetString("HistoryViewColumnActorId", Culture); } }
		public static string HistoryViewColumnCondition { get { return ResourceManager.GetString("HistoryViewColumnCondition", Culture); } }
		public static string HistoryViewColumnMessage { get { return ResourceManager.GetString("HistoryViewColumnMessage", Culture); } }
		public static string HistoryViewColumnServer { get { return ResourceManager.GetString("HistoryViewColumnServer", Culture); } }
		public static string HistoryViewColumnSeverity { get { return ResourceManager.GetString("HistoryViewColumnSeverity", Culture); } }
		public static string HistoryViewColumnSource { get { return ResourceManager.GetString("HistoryViewColumnSource", Culture); } }
		public static string HistoryViewColumnState { get { return ResourceManager.GetString("HistoryViewColumnState", Culture); } }
		public static string HistoryViewColumnSubcondition { get { return ResourceManager.GetString("HistoryViewColumnSubcondition", Culture); } }
		public static string HistoryViewColumnTimestamp { get { return ResourceManager.GetString("HistoryViewColumnTimestamp", Culture); } }
		public static string HistoryViewColumnType { get { return ResourceManager.GetString("HistoryViewColumnType", Culture); } }
		public static string HistoryViewColumns { get { return ResourceManager.GetString("HistoryViewColumns", Culture); } }
		public static string HistoryViewColumns_Tooltip { get { return ResourceManager.GetString("HistoryViewColumns_Tooltip", Culture); } }
		public static string ItemNotWriteable { get { return ResourceManager.GetString("ItemNotWriteable", Culture); } }
		public static string ItemViewColumnDataType { get { return ResourceManager.GetString("ItemViewColumnDataType", Culture); } }
		public static string ItemViewColumnName { get { return ResourceManager.GetString("ItemViewColumnName", Culture); } }
		public static string ItemViewColumnQuality { get { return ResourceManager.GetString("ItemViewColumnQuality", Culture); } }
		public static string ItemViewColumnServer { get { return ResourceManager.GetString("ItemViewColumnServer", Culture); } }
		public static string ItemViewColumnTimestamp { get { return ResourceManager.GetString("ItemViewColumnTimestamp", Culture); } }
		public static string ItemViewColumnValue { get { return ResourceManager.GetString("ItemViewColumnValue", Culture); } }
		public static string ItemViewColumns { get { return ResourceManager.GetString("ItemViewColumns", Culture); } }
		public static string ItemViewColumns_Tooltip { get { return ResourceManager.GetString("ItemViewColumns_Tooltip", Culture); } }
		public static string ItemViewErrorBackgroundWorker { get { return ResourceManager.GetString("ItemViewErrorBackgroundWorker", Culture); } }
		public static string ItemViewErrorNodesInserted { get { return ResourceManager.GetString("ItemViewErrorNodesInserted", Culture); } }
		public static string ItemViewErrorSyncRead { get { return ResourceManager.GetString("ItemViewErrorSyncRead", Culture); } }
		public static string ItemViewErrorWriteValue { get { return ResourceManager.GetString("ItemViewErrorWriteValue", Culture); } }
		public static string ItemViewFolder { get { return ResourceManager.GetString("ItemViewFolder", Culture); } }
		public static string MenuAlarmsAcknowledge { get { return ResourceManager.GetString("MenuAlarmsAcknowledge", Culture); } }
		public static string MenuAlarmsAcknowledge_Tooltip { get { return ResourceManager.GetString("MenuAlarmsAcknowledge_Tooltip", Culture); } }
		public static string MenuEditCopy { get { return ResourceManager.GetString("MenuEditCopy", Culture); } }
		public static string MenuEditCopy_Tooltip { get { return ResourceManager.GetString("MenuEditCopy_Tooltip", Culture); } }
		public static string MenuEditCut { get { return ResourceManager.GetString("MenuEditCut", Culture); } }
		public static string MenuEditCut_Tooltip { get { return ResourceManager.GetString("MenuEditCut_Tooltip", Culture); } }
		public static string MenuEditPaste { get { return ResourceManager.GetString("MenuEditPaste", Culture); } }
		public static string MenuEditPaste_Tooltip { get { return ResourceManager.GetString("MenuEditPaste_Tooltip", Culture); } }
		public static string MenuEventsClear { get { return ResourceManager.GetString("MenuEventsClear", Culture); } }
		public static string MenuEventsClear_Tooltip { get { return ResourceManager.GetString("MenuEventsClear_Tooltip", Culture); } }
		public static string MenuHistoryClear { get { return ResourceManager.GetString("MenuHistoryClear", Culture); } }
		public static string MenuHistoryClear_Tooltip { get { return ResourceManager.GetString("MenuHistoryClear_Tooltip", Culture); } }
		public static string MenuHistoryExport { get { return ResourceManager.GetString("MenuHistoryExport", Culture); } }
		public static string MenuHistoryExport_Tooltip { get { return ResourceManager.GetString("MenuHistoryExport_Tooltip", Culture); } }
		public static string MenuItemsAddFolder { get { return ResourceManager.GetString("MenuItemsAddFolder", Culture); } }
		public static string MenuItemsAddFolder_Tooltip { get { return ResourceManager.GetString("MenuItemsAddFolder_Tooltip", Culture); } }
		public static string MenuItemsAddItems { get { return ResourceManager.GetString("MenuItemsAddItems", Culture); } }
		public static string MenuItemsAddItems_Tooltip { get { return ResourceManager.GetString("MenuItemsAddItems_Tooltip", Culture); } }
		public static string MenuItemsDelete { get { return ResourceManager.GetString("MenuItemsDelete", Culture); } }
		public static string MenuItemsDelete_Tooltip { get { return ResourceManager.GetString("MenuItemsDelete_Tooltip", Culture); } }
		public static string MenuItemsFormat { get { return ResourceManager.GetString("MenuItemsFormat", Culture); } }
		public static string MenuItemsFormatBinary { get { return ResourceManager.GetString("MenuItemsFormatBinary", Culture); } }
		public static string MenuItemsFormatBinary_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatBinary_Tooltip", Culture); } }
		public static string MenuItemsFormatDecimal { get { return ResourceManager.GetString("MenuItemsFormatDecimal", Culture); } }
		public static string MenuItemsFormatDecimal_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatDecimal_Tooltip", Culture); } }
		public static string MenuItemsFormatHexadecimal { get { return ResourceManager.GetString("MenuItemsFormatHexadecimal", Culture); } }
		public static string MenuItemsFormatHexadecimal_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatHexadecimal_Tooltip", Culture); } }
		public static string MenuItemsFormatOctal { get { return ResourceManager.GetString("MenuItemsFormatOctal", Culture); } }
		public static string MenuItemsFormatOctal_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatOctal_Tooltip", Culture); } }
		public static string MenuItemsFormatString { get { return ResourceManager.GetString("MenuItemsFormatString", Culture); } }
		public static string MenuItemsFormatString_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatString_Tooltip", Culture); } }
		public static string MenuItemsFormat_Tooltip { get { return ResourceManager.GetString("MenuItemsFormat_Tooltip", Culture); } }
		public static string MenuItemsRead { get { return ResourceManager.GetString("MenuItemsRead", Culture); } }
		public static string MenuItemsReadNTimes { get { return ResourceManager.GetString("MenuItemsReadNTimes", Culture); } }
		public static string MenuItemsReadNTimes_Tooltip { get { return ResourceManager.GetString("MenuItemsReadNTimes_Tooltip", Culture); } }
		public static string MenuItemsRead_Tooltip { get { return ResourceManager.GetString("MenuItemsRead_Tooltip", Culture); } }
		public static string MenuItemsRefreshMode { get { return ResourceManager.GetString("MenuItemsRefreshMode", Culture); } }
		public static string MenuItemsRefreshModeActive { get { return ResourceManager.GetString("MenuItemsRefreshModeActive", Culture); } }
		public static string MenuItemsRefreshModeActive_Tooltip { get { return ResourceManager.GetString("MenuItemsRefreshModeActive_Tooltip", Culture); } }
		public static string MenuItemsRefreshModeExpanded { get { return ResourceManager.GetString("MenuItemsRefreshModeExpanded", Culture); } }
		public static string MenuItemsRefreshModeExpanded_Tooltip { get { return ResourceManager.GetString("MenuItemsRefreshModeExpanded_Tooltip", Culture); } }
		public static string MenuItemsRefreshModeIdle { get { return ResourceManager.GetString("MenuItemsRefreshModeIdle", Culture); } }
		public static string MenuItemsRefreshModeIdle_Tooltip { get { return ResourceManager.GetString("MenuItemsRefreshModeIdle_Tooltip", Culture); } }
		public static string MenuItemsRefreshMode_Tooltip { get { return ResourceManager.GetString("MenuItemsRefreshMode_Tooltip", Culture); } }
		public static string MenuServerAdd { get { return ResourceManager.GetString("MenuServerAdd", Culture); } }
		public static string MenuServerAdd_Tooltip { get { return ResourceManager.GetString("MenuServerAdd_Tooltip", Culture); } }
		public static string MenuServerConnect { get { return ResourceManager.GetString("MenuServerConnect", Culture); } }
		public static string MenuServerConnect_Tooltip { get { return ResourceManager.GetString("MenuServerConnect_Tooltip", Culture); } }
		public static string MenuServerRefresh { get { return ResourceManager.GetString("MenuServerRefresh", Culture); } }
		public static string MenuServerRefresh_Tooltip { get { return ResourceManager.GetString("MenuServerRefresh_Tooltip", Culture); } }
		public static string MenuServerRemove { get { return ResourceManager.GetString("MenuServerRemove", Culture); } }
		public static string MenuServerRemove_Tooltip { get { return ResourceManager.GetString("MenuServerRemove_Tooltip", Culture); } }
		public static string OutputClear { get { return ResourceManager.GetString("OutputClear", Culture); } }
		public static string OutputClear_Tooltip { get { return ResourceManager.GetString("OutputClear_Tooltip", Culture); } }
		public static string OutputCopy { get { return ResourceManager.GetString("OutputCopy", Culture); } }
		public static string OutputCopy_Tooltip { get { return ResourceManager.GetString("OutputCopy_Tooltip", Culture); } }
		public static string OutputSelectAll { get { return ResourceManager.GetString("OutputSelectAll", Culture); } }
		public static string OutputSelectAll_Tooltip { get { return ResourceManager.GetString("OutputSelectAll_Tooltip", Culture); } }
		public static string PropertiesRecursiveText1 { get { return ResourceManager.GetString("PropertiesRecursiveText1", Culture); } }
		public static string PropertiesRecursiveText2 { get { return ResourceManager.GetString("PropertiesRecursiveText2", Culture); } }
		public static string PropertiesWindowErrorRange { get { return ResourceManager.GetString("PropertiesWindowErrorRange", Culture); } }
		public static string PropertiesWindowProperty { get { return ResourceManager.GetString("PropertiesWindowProperty", Culture); } }
		public static string PropertiesWindowValue { get { return ResourceManager.GetString("PropertiesWindowValue", Culture); } }
		public static string Property_FolderRefreshMode { get { return ResourceManager.GetString("Property_FolderRefreshMode", Culture); } }
		public static string Property_NumericFormat { get { return ResourceManager.GetString("Property_NumericFormat", Culture); } }
		public static string ServerBrowserError { get { return ResourceManager.GetString("ServerBrowserError", Culture); } }
		public static string WorkbookAlarms_Title { get { return ResourceManager.GetString("WorkbookAlarms_Title", Culture); } }
		public static string WorkbookEvents_Title { get { return ResourceManager.GetString("WorkbookEvents_Title", Culture); } }
		public static string WorkbookHistory_Title { get { return ResourceManager.GetString("WorkbookHistory_Title", Culture); } }
		public static string WorkbookItems_Title { get { return ResourceManager.GetString("WorkbookItems_Title", Culture); } }
		public static string MenuFile { get { return ResourceManager.GetString("MenuFile", Culture); } }
		public static string MenuFileExit { get { return ResourceManager.GetString("MenuFileExit", Culture); } }
		public static string MenuFileNew { get { return ResourceManager.GetString("MenuFileNew", Culture); } }
		public static string MenuFileOpen { get { return ResourceManager.GetString("MenuFileOpen", Culture); } }
		public static string MenuFileRecentFiles { get { return ResourceManager.GetString("MenuFileRecentFiles", Culture); } }
		public static string MenuFileSave { get { return ResourceManager.GetString("MenuFileSave", Culture); } }
		public static string MenuFileSaveAs { get { return ResourceManager.GetString("MenuFileSaveAs", Culture); } }
		public static string MenuItems { get { return ResourceManager.GetString("MenuItems", Culture); } }
		public static string MenuServer { get { return ResourceManager.GetString("MenuServer", Culture); } }
		public static string MenuTools { get { return ResourceManager.GetString("MenuTools", Culture); } }
		public static string MenuToolsOptions { get { return ResourceManager.GetString("MenuToolsOptions", Culture); } }
		public static string MenuToolsRestoreLayout { get { return ResourceManager.GetString("MenuToolsRestoreLayout", Culture); } }
		public static string ProjectAskSave { get { return ResourceManager.GetString("ProjectAskSave", Culture); } }
	}
}
