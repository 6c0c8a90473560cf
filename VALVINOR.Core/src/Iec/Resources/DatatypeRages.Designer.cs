namespace VALVINOR.Core.Iec.Resources {
    
    /// <summary>
    ///   The texts of the special REAL and LREAL values, from DatatypeRages.resx.
    /// </summary>
    internal class DatatypeRages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VALVINOR.Core.Iec.Resources.DatatypeRages", typeof(DatatypeRages).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string NegativeInfinity {
            get {
                return ResourceManager.GetString("NegativeInfinity");
            }
        }
        
        internal static string NotANumber {
            get {
                return ResourceManager.GetString("NotANumber");
            }
        }
        
        internal static string PositiveInfinity {
            get {
                return ResourceManager.GetString("PositiveInfinity");
            }
        }
    }
}
