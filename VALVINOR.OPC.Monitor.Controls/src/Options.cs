namespace VALVINOR.OPC.Monitor.Controls
{
	/// <summary>
	/// Class containing control options.
	/// </summary>
	internal static class Options
	{
		/// <summary>
		/// Show recursive checkbox on properties window.
		/// </summary>
		public static bool ShowPropertiesRecursiveBox
		{
			get { return showPropertiesRecursiveBox; }
			// Any assignment marks the options as changed, even when the new value equals the
			// current one.
			set { optionsChanged = true; showPropertiesRecursiveBox = value; }
		}

		/// <summary>
		/// Enabled recursive checkbox on properties window.
		/// </summary>
		public static bool DefaultPropertiesRecursive
		{
			get { return defaultPropertiesRecursive; }
			// Like the other setter, this sets optionsChanged before storing the value, so a save
			// check sees every write.
			set { optionsChanged = true; defaultPropertiesRecursive = value; }
		}

		/// <summary>
		/// Indicate options have been changed and need to be saved
		/// </summary>
		internal static bool optionsChanged = false;

		/// <summary>
		/// True if recursive checkbox on properties window shall be visible.
		/// </summary>
		private static bool showPropertiesRecursiveBox = true;

		/// <summary>
		/// Initial value for recursive checkbox on properties window.
		/// </summary>
		private static bool defaultPropertiesRecursive = true;
	}
}
