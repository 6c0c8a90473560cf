namespace MIVEZA.License.UI
{

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceImages
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceImages()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MIVEZA.License.UI.ResourceImages", typeof(ResourceImages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap ActivateLicenseOffline_24x48
        {
            get
            {
                object obj = ResourceManager.GetObject("ActivateLicenseOffline_24x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ActivateLicenseOnline_24x48
        {
            get
            {
                object obj = ResourceManager.GetObject("ActivateLicenseOnline_24x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ArrowLeft_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("ArrowLeft_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ArrowLeftAuto_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("ArrowLeftAuto_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ArrowRight_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("ArrowRight_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap CreateLicenseFile_24x48
        {
            get
            {
                object obj = ResourceManager.GetObject("CreateLicenseFile_24x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Error_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("Error_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap GreenArrow_17x17
        {
            get
            {
                object obj = ResourceManager.GetObject("GreenArrow_17x17", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Information_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("Information_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LeftOrangeArrow_32x32
        {
            get
            {
                object obj = ResourceManager.GetObject("LeftOrangeArrow_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap License_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("License_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap License_48x48
        {
            get
            {
                object obj = ResourceManager.GetObject("License_48x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap License_74x74
        {
            get
            {
                object obj = ResourceManager.GetObject("License_74x74", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap NavHelp_24x24
        {
            get
            {
                object obj = ResourceManager.GetObject("NavHelp_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap NavHome_24x24
        {
            get
            {
                object obj = ResourceManager.GetObject("NavHome_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap NavLeft_24x24
        {
            get
            {
                object obj = ResourceManager.GetObject("NavLeft_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap OK_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("OK_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ProxyAuth_48x48
        {
            get
            {
                object obj = ResourceManager.GetObject("ProxyAuth_48x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap RequestLicenseFile_24x48
        {
            get
            {
                object obj = ResourceManager.GetObject("RequestLicenseFile_24x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Server_24x24
        {
            get
            {
                object obj = ResourceManager.GetObject("Server_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ServerDelete_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("ServerDelete_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ServerEdit_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("ServerEdit_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ServerNew_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("ServerNew_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Unknown_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("Unknown_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Wait_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("Wait_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Wait_32x32
        {
            get
            {
                object obj = ResourceManager.GetObject("Wait_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Warning_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("Warning_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Wibu_Stick_24x24
        {
            get
            {
                object obj = ResourceManager.GetObject("Wibu_Stick_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Wibu_Stick_48x48
        {
            get
            {
                object obj = ResourceManager.GetObject("Wibu_Stick_48x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
