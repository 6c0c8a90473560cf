namespace MIVEZA.License.Core.Tests.Properties {
    /// <summary>
    /// The test files: the licence definition files that the library ships, and a licence container's context file.
    /// LicenseInformationTestFile, a licence information file of the container runtime's maker, is not held.
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MIVEZA.License.Core.Tests.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static byte[] Library {
            get { return (byte[])ResourceManager.GetObject("Library"); }
        }

        internal static byte[] Motion {
            get { return (byte[])ResourceManager.GetObject("Motion"); }
        }

        internal static byte[] _2_2696318 {
            get { return (byte[])ResourceManager.GetObject("_2_2696318"); }
        }

        internal static byte[] LicenseInformationTestFile {
            get { return (byte[])ResourceManager.GetObject("LicenseInformationTestFile"); }
        }
    }
}
