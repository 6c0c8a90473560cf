namespace VALVINOR.OPC.Monitor.Auxiliaries.Properties
{
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// The assembly's strings and images (Resources.resx), public so that the views and the data layer read them too.
	/// </summary>
	public class Resources
	{
		private static ResourceManager resourceMan;

		public static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("VALVINOR.OPC.Monitor.Auxiliaries.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		public static CultureInfo Culture { get; set; }

		public static string OptionsError { get { return ResourceManager.GetString("OptionsError", Culture); } }
		public static string OptionsLimit { get { return ResourceManager.GetString("OptionsLimit", Culture); } }
		public static string OptionsNotNumeric { get { return ResourceManager.GetString("OptionsNotNumeric", Culture); } }
		public static string OptionsRefreshMode { get { return ResourceManager.GetString("OptionsRefreshMode", Culture); } }
		public static string OptionsWaitMessage { get { return ResourceManager.GetString("OptionsWaitMessage", Culture); } }
		public static System.Drawing.Bitmap mozilla_giallo { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("mozilla_giallo", Culture); } }
	}
}
