namespace MIVEZA.License.UI
{

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceStrings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceStrings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MIVEZA.License.UI.ResourceStrings", typeof(ResourceStrings).Assembly);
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

        internal static string ApplicationName
        {
            get
            {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }

        internal static string BRLicenseServer
        {
            get
            {
                return ResourceManager.GetString("BRLicenseServer", resourceCulture);
            }
        }

        internal static string BRLicenseServerHTTPS
        {
            get
            {
                return ResourceManager.GetString("BRLicenseServerHTTPS", resourceCulture);
            }
        }

        internal static string ChooseDongle
        {
            get
            {
                return ResourceManager.GetString("ChooseDongle", resourceCulture);
            }
        }

        internal static string CountXofY
        {
            get
            {
                return ResourceManager.GetString("CountXofY", resourceCulture);
            }
        }

        internal static string CreateSoftwareLicenseContainerCreated
        {
            get
            {
                return ResourceManager.GetString("CreateSoftwareLicenseContainerCreated", resourceCulture);
            }
        }

        internal static string CreateSoftwareLicenseContainerGeneralErrorTitle
        {
            get
            {
                return ResourceManager.GetString("CreateSoftwareLicenseContainerGeneralErrorTitle", resourceCulture);
            }
        }

        internal static string DefaultServerNotDeleteable
        {
            get
            {
                return ResourceManager.GetString("DefaultServerNotDeleteable", resourceCulture);
            }
        }

        internal static string DefaultServerNotEditable
        {
            get
            {
                return ResourceManager.GetString("DefaultServerNotEditable", resourceCulture);
            }
        }

        internal static string DongleSourceLAN
        {
            get
            {
                return ResourceManager.GetString("DongleSourceLAN", resourceCulture);
            }
        }

        internal static string DongleSourceLocal
        {
            get
            {
                return ResourceManager.GetString("DongleSourceLocal", resourceCulture);
            }
        }

        internal static string DongleSourceOnline
        {
            get
            {
                return ResourceManager.GetString("DongleSourceOnline", resourceCulture);
            }
        }

        internal static string DongleSourceSoftwareContainer
        {
            get
            {
                return ResourceManager.GetString("DongleSourceSoftwareContainer", resourceCulture);
            }
        }

        internal static string ErrorCreateSoftwareLicenseContainerAlreadyPresent
        {
            get
            {
                return ResourceManager.GetString("ErrorCreateSoftwareLicenseContainerAlreadyPresent", resourceCulture);
            }
        }

        internal static string GlowButton1ButtonDecriptionText
        {
            get
            {
                return ResourceManager.GetString("GlowButton1ButtonDecriptionText", resourceCulture);
            }
        }

        internal static string GlowButton1ButtonTitleText
        {
            get
            {
                return ResourceManager.GetString("GlowButton1ButtonTitleText", resourceCulture);
            }
        }

        internal static string GlowButton2ButtonDecriptionText
        {
            get
            {
                return ResourceManager.GetString("GlowButton2ButtonDecriptionText", resourceCulture);
            }
        }

        internal static string GlowButton2ButtonTitleText
        {
            get
            {
                return ResourceManager.GetString("GlowButton2ButtonTitleText", resourceCulture);
            }
        }

        internal static string GlowButton3ButtonDecriptionText
        {
            get
            {
                return ResourceManager.GetString("GlowButton3ButtonDecriptionText", resourceCulture);
            }
        }

        internal static string GlowButton3ButtonTitleText
        {
            get
            {
                return ResourceManager.GetString("GlowButton3ButtonTitleText", resourceCulture);
            }
        }

        internal static string GlowButton4ButtonDecriptionText
        {
            get
            {
                return ResourceManager.GetString("GlowButton4ButtonDecriptionText", resourceCulture);
            }
        }

        internal static string GlowButton4ButtonTitleText
        {
            get
            {
                return ResourceManager.GetString("GlowButton4ButtonTitleText", resourceCulture);
            }
        }

        internal static string InvalidServerNameMessageText
        {
            get
            {
                return ResourceManager.GetString("InvalidServerNameMessageText", resourceCulture);
            }
        }

        internal static string LicenseCountType_Error
        {
            get
            {
                return ResourceManager.GetString("LicenseCountType_Error", resourceCulture);
            }
        }

        internal static string LicenseCountType_Ok
        {
            get
            {
                return ResourceManager.GetString("LicenseCountType_Ok", resourceCulture);
            }
        }

        internal static string LicenseCountType_Unknown
        {
            get
            {
                return ResourceManager.GetString("LicenseCountType_Unknown", resourceCulture);
            }
        }

        internal static string LicenseListViewCount
        {
            get
            {
                return ResourceManager.GetString("LicenseListViewCount", resourceCulture);
            }
        }

        internal static string LicenseListViewDescription
        {
            get
            {
                return ResourceManager.GetString("LicenseListViewDescription", resourceCulture);
            }
        }

        internal static string LicenseListViewModelNumber
        {
            get
            {
                return ResourceManager.GetString("LicenseListViewModelNumber", resourceCulture);
            }
        }

        internal static string LicenseTransferedMessageText
        {
            get
            {
                return ResourceManager.GetString("LicenseTransferedMessageText", resourceCulture);
            }
        }

        internal static string MissingPasswordMessageText
        {
            get
            {
                return ResourceManager.GetString("MissingPasswordMessageText", resourceCulture);
            }
        }

        internal static string MissingUrlMessageText
        {
            get
            {
                return ResourceManager.GetString("MissingUrlMessageText", resourceCulture);
            }
        }

        internal static string MissingUserNameMessageText
        {
            get
            {
                return ResourceManager.GetString("MissingUserNameMessageText", resourceCulture);
            }
        }

        internal static string NoDongleMessageText
        {
            get
            {
                return ResourceManager.GetString("NoDongleMessageText", resourceCulture);
            }
        }

        internal static string NoDonglesFound
        {
            get
            {
                return ResourceManager.GetString("NoDonglesFound", resourceCulture);
            }
        }

        internal static string NoLicensesAvailable
        {
            get
            {
                return ResourceManager.GetString("NoLicensesAvailable", resourceCulture);
            }
        }

        internal static string NoServerWithUserNameAndPassword
        {
            get
            {
                return ResourceManager.GetString("NoServerWithUserNameAndPassword", resourceCulture);
            }
        }

        internal static string NotAvailableShort
        {
            get
            {
                return ResourceManager.GetString("NotAvailableShort", resourceCulture);
            }
        }

        internal static string NotMoreThan10Servers
        {
            get
            {
                return ResourceManager.GetString("NotMoreThan10Servers", resourceCulture);
            }
        }

        internal static string NoUserNameAndPasswordMessageText
        {
            get
            {
                return ResourceManager.GetString("NoUserNameAndPasswordMessageText", resourceCulture);
            }
        }

        internal static string OtherGroupHeader
        {
            get
            {
                return ResourceManager.GetString("OtherGroupHeader", resourceCulture);
            }
        }

        internal static string PleaseWaitForItems
        {
            get
            {
                return ResourceManager.GetString("PleaseWaitForItems", resourceCulture);
            }
        }

        internal static string ProjectName
        {
            get
            {
                return ResourceManager.GetString("ProjectName", resourceCulture);
            }
        }

        internal static string SelectedDongle
        {
            get
            {
                return ResourceManager.GetString("SelectedDongle", resourceCulture);
            }
        }

        internal static string SelectedDongleErrorMessage
        {
            get
            {
                return ResourceManager.GetString("SelectedDongleErrorMessage", resourceCulture);
            }
        }

        internal static string TicketIdHasInvalidFormat
        {
            get
            {
                return ResourceManager.GetString("TicketIdHasInvalidFormat", resourceCulture);
            }
        }
    }
}
