namespace VALVINOR.TechnologyGuarding.Utility.Properties {
    
    /// <summary>
    ///   The texts of the library, from Resources.resx.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VALVINOR.TechnologyGuarding.Utility.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   The language of the controller's texts, e.g. en.
        /// </summary>
        internal static string Language {
            get {
                return ResourceManager.GetString("Language");
            }
        }
    }
}
