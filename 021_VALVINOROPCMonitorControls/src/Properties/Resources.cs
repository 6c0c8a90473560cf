namespace VALVINOR.OPC.Monitor.Controls.Properties
{
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// The views' strings and icons (Resources.resx; the icons are blank placeholders).
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("VALVINOR.OPC.Monitor.Controls.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static CultureInfo Culture { get; set; }

		internal static string AlarmViewColumns { get { return ResourceManager.GetString("AlarmViewColumns", Culture); } }
		internal static string AlarmViewColumns_Tooltip { get { return ResourceManager.GetString("AlarmViewColumns_Tooltip", Culture); } }
		internal static string AutoScroll { get { return ResourceManager.GetString("AutoScroll", Culture); } }
		internal static string AutoScroll_Tooltip { get { return ResourceManager.GetString("AutoScroll_Tooltip", Culture); } }
		internal static string ContextMenuCollapseAll { get { return ResourceManager.GetString("ContextMenuCollapseAll", Culture); } }
		internal static string ContextMenuCollapseAll_Tooltip { get { return ResourceManager.GetString("ContextMenuCollapseAll_Tooltip", Culture); } }
		internal static string ContextMenuCollapseChildren { get { return ResourceManager.GetString("ContextMenuCollapseChildren", Culture); } }
		internal static string ContextMenuCollapseChildren_Tooltip { get { return ResourceManager.GetString("ContextMenuCollapseChildren_Tooltip", Culture); } }
		internal static string ContextMenuCollapseSelected { get { return ResourceManager.GetString("ContextMenuCollapseSelected", Culture); } }
		internal static string ContextMenuCollapseSelected_Tooltip { get { return ResourceManager.GetString("ContextMenuCollapseSelected_Tooltip", Culture); } }
		internal static string ContextMenuExpandAll { get { return ResourceManager.GetString("ContextMenuExpandAll", Culture); } }
		internal static string ContextMenuExpandAll_Tooltip { get { return ResourceManager.GetString("ContextMenuExpandAll_Tooltip", Culture); } }
		internal static string ContextMenuExpandChildren { get { return ResourceManager.GetString("ContextMenuExpandChildren", Culture); } }
		internal static string ContextMenuExpandChildren_Tooltip { get { return ResourceManager.GetString("ContextMenuExpandChildren_Tooltip", Culture); } }
		internal static string ContextMenuExpandCollapse { get { return ResourceManager.GetString("ContextMenuExpandCollapse", Culture); } }
		internal static string ContextMenuExpandCollapse_Tooltip { get { return ResourceManager.GetString("ContextMenuExpandCollapse_Tooltip", Culture); } }
		internal static string ContextMenuExpandSelected { get { return ResourceManager.GetString("ContextMenuExpandSelected", Culture); } }
		internal static string ContextMenuExpandSelected_Tooltip { get { return ResourceManager.GetString("ContextMenuExpandSelected_Tooltip", Culture); } }
		internal static string EventViewColumns { get { return ResourceManager.GetString("EventViewColumns", Culture); } }
		internal static string EventViewColumns_Tooltip { get { return ResourceManager.GetString("EventViewColumns_Tooltip", Culture); } }
		internal static string FileHandling_WrongFileVersion { get { return ResourceManager.GetString("FileHandling_WrongFileVersion", Culture); } }
		internal static string HistoryExtension { get { return ResourceManager.GetString("HistoryExtension", Culture); } }
		internal static string HistoryViewColumnActorId { get { return ResourceManager.GetString("HistoryViewColumnActorId", Culture); } }
		internal static string HistoryViewColumnCondition { get { return ResourceManager.GetString("HistoryViewColumnCondition", Culture); } }
		internal static string HistoryViewColumnMessage { get { return ResourceManager.GetString("HistoryViewColumnMessage", Culture); } }
		internal static string HistoryViewColumnServer { get { return ResourceManager.GetString("HistoryViewColumnServer", Culture); } }
		internal static string HistoryViewColumnSeverity { get { return ResourceManager.GetString("HistoryViewColumnSeverity", Culture); } }
		internal static string HistoryViewColumnSource { get { return ResourceManager.GetString("HistoryViewColumnSource", Culture); } }
		internal static string HistoryViewColumnState { get { return ResourceManager.GetString("HistoryViewColumnState", Culture); } }
		internal static string HistoryViewColumnSubcondition { get { return ResourceManager.GetString("HistoryViewColumnSubcondition", Culture); } }
		internal static string HistoryViewColumnTimestamp { get { return ResourceManager.GetString("HistoryViewColumnTimestamp", Culture); } }
		internal static string HistoryViewColumnType { get { return ResourceManager.GetString("HistoryViewColumnType", Culture); } }
		internal static string HistoryViewColumns { get { return ResourceManager.GetString("HistoryViewColumns", Culture); } }
		internal static string HistoryViewColumns_Tooltip { get { return ResourceManager.GetString("HistoryViewColumns_Tooltip", Culture); } }
		internal static string ItemNotWriteable { get { return ResourceManager.GetString("ItemNotWriteable", Culture); } }
		internal static string ItemViewColumnDataType { get { return ResourceManager.GetString("ItemViewColumnDataType", Culture); } }
		internal static string ItemViewColumnName { get { return ResourceManager.GetString("ItemViewColumnName", Culture); } }
		internal static string ItemViewColumnQuality { get { return ResourceManager.GetString("ItemViewColumnQuality", Culture); } }
		internal static string ItemViewColumnServer { get { return ResourceManager.GetString("ItemViewColumnServer", Culture); } }
		internal static string ItemViewColumnTimestamp { get { return ResourceManager.GetString("ItemViewColumnTimestamp", Culture); } }
		internal static string ItemViewColumnValue { get { return ResourceManager.GetString("ItemViewColumnValue", Culture); } }
		internal static string ItemViewColumns { get { return ResourceManager.GetString("ItemViewColumns", Culture); } }
		internal static string ItemViewColumns_Tooltip { get { return ResourceManager.GetString("ItemViewColumns_Tooltip", Culture); } }
		internal static string ItemViewErrorBackgroundWorker { get { return ResourceManager.GetString("ItemViewErrorBackgroundWorker", Culture); } }
		internal static string ItemViewErrorNodesInserted { get { return ResourceManager.GetString("ItemViewErrorNodesInserted", Culture); } }
		internal static string ItemViewErrorSyncRead { get { return ResourceManager.GetString("ItemViewErrorSyncRead", Culture); } }
		internal static string ItemViewErrorWriteValue { get { return ResourceManager.GetString("ItemViewErrorWriteValue", Culture); } }
		internal static string ItemViewFolder { get { return ResourceManager.GetString("ItemViewFolder", Culture); } }
		internal static string MenuAlarmsAcknowledge { get { return ResourceManager.GetString("MenuAlarmsAcknowledge", Culture); } }
		internal static string MenuAlarmsAcknowledge_Tooltip { get { return ResourceManager.GetString("MenuAlarmsAcknowledge_Tooltip", Culture); } }
		internal static string MenuEditCopy { get { return ResourceManager.GetString("MenuEditCopy", Culture); } }
		internal static string MenuEditCopy_Tooltip { get { return ResourceManager.GetString("MenuEditCopy_Tooltip", Culture); } }
		internal static string MenuEditCut { get { return ResourceManager.GetString("MenuEditCut", Culture); } }
		internal static string MenuEditCut_Tooltip { get { return ResourceManager.GetString("MenuEditCut_Tooltip", Culture); } }
		internal static string MenuEditPaste { get { return ResourceManager.GetString("MenuEditPaste", Culture); } }
		internal static string MenuEditPaste_Tooltip { get { return ResourceManager.GetString("MenuEditPaste_Tooltip", Culture); } }
		internal static string MenuEventsClear { get { return ResourceManager.GetString("MenuEventsClear", Culture); } }
		internal static string MenuEventsClear_Tooltip { get { return ResourceManager.GetString("MenuEventsClear_Tooltip", Culture); } }
		internal static string MenuHistoryClear { get { return ResourceManager.GetString("MenuHistoryClear", Culture); } }
		internal static string MenuHistoryClear_Tooltip { get { return ResourceManager.GetString("MenuHistoryClear_Tooltip", Culture); } }
		internal static string MenuHistoryExport { get { return ResourceManager.GetString("MenuHistoryExport", Culture); } }
		internal static string MenuHistoryExport_Tooltip { get { return ResourceManager.GetString("MenuHistoryExport_Tooltip", Culture); } }
		internal static string MenuItemsAddFolder { get { return ResourceManager.GetString("MenuItemsAddFolder", Culture); } }
		internal static string MenuItemsAddFolder_Tooltip { get { return ResourceManager.GetString("MenuItemsAddFolder_Tooltip", Culture); } }
		internal static string MenuItemsAddItems { get { return ResourceManager.GetString("MenuItemsAddItems", Culture); } }
		internal static string MenuItemsAddItems_Tooltip { get { return ResourceManager.GetString("MenuItemsAddItems_Tooltip", Culture); } }
		internal static string MenuItemsDelete { get { return ResourceManager.GetString("MenuItemsDelete", Culture); } }
		internal static string MenuItemsDelete_Tooltip { get { return ResourceManager.GetString("MenuItemsDelete_Tooltip", Culture); } }
		internal static string MenuItemsFormat { get { return ResourceManager.GetString("MenuItemsFormat", Culture); } }
		internal static string MenuItemsFormatBinary { get { return ResourceManager.GetString("MenuItemsFormatBinary", Culture); } }
		internal static string MenuItemsFormatBinary_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatBinary_Tooltip", Culture); } }
		internal static string MenuItemsFormatDecimal { get { return ResourceManager.GetString("MenuItemsFormatDecimal", Culture); } }
		internal static string MenuItemsFormatDecimal_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatDecimal_Tooltip", Culture); } }
		internal static string MenuItemsFormatHexadecimal { get { return ResourceManager.GetString("MenuItemsFormatHexadecimal", Culture); } }
		internal static string MenuItemsFormatHexadecimal_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatHexadecimal_Tooltip", Culture); } }
		internal static string MenuItemsFormatOctal { get { return ResourceManager.GetString("MenuItemsFormatOctal", Culture); } }
		internal static string MenuItemsFormatOctal_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatOctal_Tooltip", Culture); } }
		internal static string MenuItemsFormatString { get { return ResourceManager.GetString("MenuItemsFormatString", Culture); } }
		internal static string MenuItemsFormatString_Tooltip { get { return ResourceManager.GetString("MenuItemsFormatString_Tooltip", Culture); } }
		internal static string MenuItemsFormat_Tooltip { get { return ResourceManager.GetString("MenuItemsFormat_Tooltip", Culture); } }
		internal static string MenuItemsRead { get { return ResourceManager.GetString("MenuItemsRead", Culture); } }
		internal static string MenuItemsReadNTimes { get { return ResourceManager.GetString("MenuItemsReadNTimes", Culture); } }
		internal static string MenuItemsReadNTimes_Tooltip { get { return ResourceManager.GetString("MenuItemsReadNTimes_Tooltip", Culture); } }
		internal static string MenuItemsRead_Tooltip { get { return ResourceManager.GetString("MenuItemsRead_Tooltip", Culture); } }
		internal static string MenuItemsRefreshMode { get { return ResourceManager.GetString("MenuItemsRefreshMode", Culture); } }
		internal static string MenuItemsRefreshModeActive { get { return ResourceManager.GetString("MenuItemsRefreshModeActive", Culture); } }
		internal static string MenuItemsRefreshModeActive_Tooltip { get { return ResourceManager.GetString("MenuItemsRefreshModeActive_Tooltip", Culture); } }
		internal static string MenuItemsRefreshModeExpanded { get { return ResourceManager.GetString("MenuItemsRefreshModeExpanded", Culture); } }
		internal static string MenuItemsRefreshModeExpanded_Tooltip { get { return ResourceManager.GetString("MenuItemsRefreshModeExpanded_Tooltip", Culture); } }
		internal static string MenuItemsRefreshModeIdle { get { return ResourceManager.GetString("MenuItemsRefreshModeIdle", Culture); } }
		internal static string MenuItemsRefreshModeIdle_Tooltip { get { return ResourceManager.GetString("MenuItemsRefreshModeIdle_Tooltip", Culture); } }
		internal static string MenuItemsRefreshMode_Tooltip { get { return ResourceManager.GetString("MenuItemsRefreshMode_Tooltip", Culture); } }
		internal static string MenuServerAdd { get { return ResourceManager.GetString("MenuServerAdd", Culture); } }
		internal static string MenuServerAdd_Tooltip { get { return ResourceManager.GetString("MenuServerAdd_Tooltip", Culture); } }
		internal static string MenuServerConnect { get { return ResourceManager.GetString("MenuServerConnect", Culture); } }
		internal static string MenuServerConnect_Tooltip { get { return ResourceManager.GetString("MenuServerConnect_Tooltip", Culture); } }
		internal static string MenuServerRefresh { get { return ResourceManager.GetString("MenuServerRefresh", Culture); } }
		internal static string MenuServerRefresh_Tooltip { get { return ResourceManager.GetString("MenuServerRefresh_Tooltip", Culture); } }
		internal static string MenuServerRemove { get { return ResourceManager.GetString("MenuServerRemove", Culture); } }
		internal static string MenuServerRemove_Tooltip { get { return ResourceManager.GetString("MenuServerRemove_Tooltip", Culture); } }
		internal static string OutputClear { get { return ResourceManager.GetString("OutputClear", Culture); } }
		internal static string OutputClear_Tooltip { get { return ResourceManager.GetString("OutputClear_Tooltip", Culture); } }
		internal static string OutputCopy { get { return ResourceManager.GetString("OutputCopy", Culture); } }
		internal static string OutputCopy_Tooltip { get { return ResourceManager.GetString("OutputCopy_Tooltip", Culture); } }
		internal static string OutputSelectAll { get { return ResourceManager.GetString("OutputSelectAll", Culture); } }
		internal static string OutputSelectAll_Tooltip { get { return ResourceManager.GetString("OutputSelectAll_Tooltip", Culture); } }
		internal static string PropertiesRecursiveText1 { get { return ResourceManager.GetString("PropertiesRecursiveText1", Culture); } }
		internal static string PropertiesRecursiveText2 { get { return ResourceManager.GetString("PropertiesRecursiveText2", Culture); } }
		internal static string PropertiesWindowErrorRange { get { return ResourceManager.GetString("PropertiesWindowErrorRange", Culture); } }
		internal static string PropertiesWindowProperty { get { return ResourceManager.GetString("PropertiesWindowProperty", Culture); } }
		internal static string PropertiesWindowValue { get { return ResourceManager.GetString("PropertiesWindowValue", Culture); } }
		internal static string Property_FolderRefreshMode { get { return ResourceManager.GetString("Property_FolderRefreshMode", Culture); } }
		internal static string Property_NumericFormat { get { return ResourceManager.GetString("Property_NumericFormat", Culture); } }
		internal static string ServerBrowserError { get { return ResourceManager.GetString("ServerBrowserError", Culture); } }
		internal static string WorkbookAlarms_Title { get { return ResourceManager.GetString("WorkbookAlarms_Title", Culture); } }
		internal static string WorkbookEvents_Title { get { return ResourceManager.GetString("WorkbookEvents_Title", Culture); } }
		internal static string WorkbookHistory_Title { get { return ResourceManager.GetString("WorkbookHistory_Title", Culture); } }
		internal static string WorkbookItems_Title { get { return ResourceManager.GetString("WorkbookItems_Title", Culture); } }
	}
}
