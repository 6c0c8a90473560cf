namespace VALVINOR.OPC.MonitorData.Properties
{
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// The assembly's strings (Resources.resx).
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("VALVINOR.OPC.MonitorData.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static CultureInfo Culture { get; set; }

		public static string ConnectServer_Description { get { return ResourceManager.GetString("ConnectServer_Description", Culture); } }
		public static string ConnectServer_Error { get { return ResourceManager.GetString("ConnectServer_Error", Culture); } }
		public static string ConnectServer_ErrorRemote { get { return ResourceManager.GetString("ConnectServer_ErrorRemote", Culture); } }
		public static string ConnectServer_ErrorResultSearch { get { return ResourceManager.GetString("ConnectServer_ErrorResultSearch", Culture); } }
		public static string ConnectServer_ErrorResultSearchHint { get { return ResourceManager.GetString("ConnectServer_ErrorResultSearchHint", Culture); } }
		public static string ConnectServer_Guid { get { return ResourceManager.GetString("ConnectServer_Guid", Culture); } }
		public static string ConnectServer_Vendor { get { return ResourceManager.GetString("ConnectServer_Vendor", Culture); } }
		public static string ConnectServer_WaitReason { get { return ResourceManager.GetString("ConnectServer_WaitReason", Culture); } }
		public static string EventProperty_AckRequired { get { return ResourceManager.GetString("EventProperty_AckRequired", Culture); } }
		public static string EventProperty_ActorId { get { return ResourceManager.GetString("EventProperty_ActorId", Culture); } }
		public static string EventProperty_ChangeMask { get { return ResourceManager.GetString("EventProperty_ChangeMask", Culture); } }
		public static string EventProperty_ClientHandle { get { return ResourceManager.GetString("EventProperty_ClientHandle", Culture); } }
		public static string EventProperty_Condition { get { return ResourceManager.GetString("EventProperty_Condition", Culture); } }
		public static string EventProperty_Cookie { get { return ResourceManager.GetString("EventProperty_Cookie", Culture); } }
		public static string EventProperty_EventCategory { get { return ResourceManager.GetString("EventProperty_EventCategory", Culture); } }
		public static string EventProperty_EventType { get { return ResourceManager.GetString("EventProperty_EventType", Culture); } }
		public static string EventProperty_Message { get { return ResourceManager.GetString("EventProperty_Message", Culture); } }
		public static string EventProperty_Quality { get { return ResourceManager.GetString("EventProperty_Quality", Culture); } }
		public static string EventProperty_Server { get { return ResourceManager.GetString("EventProperty_Server", Culture); } }
		public static string EventProperty_Severity { get { return ResourceManager.GetString("EventProperty_Severity", Culture); } }
		public static string EventProperty_Source { get { return ResourceManager.GetString("EventProperty_Source", Culture); } }
		public static string EventProperty_State { get { return ResourceManager.GetString("EventProperty_State", Culture); } }
		public static string EventProperty_Subcondition { get { return ResourceManager.GetString("EventProperty_Subcondition", Culture); } }
		public static string EventProperty_Timestamp { get { return ResourceManager.GetString("EventProperty_Timestamp", Culture); } }
		public static string ItemNotWriteable { get { return ResourceManager.GetString("ItemNotWriteable", Culture); } }
		public static string PropertyDefaultItemPath { get { return ResourceManager.GetString("PropertyDefaultItemPath", Culture); } }
		public static string PropertyItemPath { get { return ResourceManager.GetString("PropertyItemPath", Culture); } }
		public static string ServerAlarms { get { return ResourceManager.GetString("ServerAlarms", Culture); } }
		public static string ServerError { get { return ResourceManager.GetString("ServerError", Culture); } }
		public static string ServerErrorAeSubscription { get { return ResourceManager.GetString("ServerErrorAeSubscription", Culture); } }
		public static string ServerErrorGetStatus { get { return ResourceManager.GetString("ServerErrorGetStatus", Culture); } }
		public static string ServerEvents { get { return ResourceManager.GetString("ServerEvents", Culture); } }
		public static string ServerItems { get { return ResourceManager.GetString("ServerItems", Culture); } }
		public static string ServerWaitMessage { get { return ResourceManager.GetString("ServerWaitMessage", Culture); } }
	}
}
