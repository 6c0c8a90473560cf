namespace MELVANOR.Hardware.RaySource.Comet.Properties {
    
    /// <summary>
    ///   The program's resources, from Resource.resx.
    /// </summary>
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MELVANOR.Hardware.RaySource.Comet.Properties.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   The icon of the window and the tray.
        /// </summary>
        internal static System.Drawing.Icon Comet_Host_Icon {
            get {
                return (System.Drawing.Icon)ResourceManager.GetObject("Comet_Host_Icon");
            }
        }
    }
}
