/*
 * Starts the license tool either without a window or with its main form. Argument p names a
 * parameter file; when it supplies a license file or ticket IDs, the file is registered first and
 * the tickets are then activated, with messages written to the command line. A LicenseKey argument
 * activates that single ticket the same way. Otherwise the main form opens with the loaded
 * parameters or the parameter file path.
 */
using System;
using System.IO;

using System.Windows.Forms;

using MIVEZA.License.Core;
using MIVEZA.License.Core.Results;

using VALVINOR.TechnologyGuarding.Utility;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using VALVINOR.Core.Extensions;

namespace MIVEZA.License.UI
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Touching both singletons creates them before any argument handling uses them.
            _ = Programming.Instance;
            _ = LicenseManager.Instance;

            CommandLineParser parser = new CommandLineParser(args);

            string parameterFile = string.Empty;
            LicenseParameter parameter = null;

            if (parser["p"] != null)
            {
                // A missing file only warns; parameterFile stays empty and startup continues to
                // the form.
                if (!File.Exists(parser["p"]))
                {
                    MessageBox.Show("File of parameter 'p' does not exists. " + parser["p"], "File Not Found",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    parameterFile = parser["p"];
                    parameter = MainForm.LoadParameterFromFile(parameterFile);
                }
            }

            // This path runs when the loaded parameters name a license file or have non-null
            // ticket IDs.
            if (parameter != null && (!parameter.SoftwareLicenseFile.IsNullOrEmpty() || (parameter.TicketIds != null)))
            {
                if (!parameter.SoftwareLicenseFile.IsNullOrEmpty())
                {
                    var result = RegisterLicenseFile(parameter);

                    result.WriteMessagesToCommandLine();

                    // Activation is skipped when registering the license file reported an error.
                    if (result.HasError)
                    {
                        return;
                    }
                }

                var result1 = ActivateLicense(parameter);
                result1.WriteMessagesToCommandLine();
                return;
            }

            if (parser["LicenseKey"] != null)
            {
                LicenseParameter licenseParameter = new LicenseParameter();
                licenseParameter.TicketIds = new string[] { parser["LicenseKey"] };

                var result3 = ActivateLicense(licenseParameter);
                result3.WriteMessagesToCommandLine();
                return;
            }

            // Both calls have to run before the first form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(parameter != null ? new MainForm(parameter) : new MainForm(parameterFile));
        }

        /// <summary>
        /// An empty license file path gives a fresh Result instead of calling the registration.
        /// </summary>
        private static Result RegisterLicenseFile(LicenseParameter licenseParameter)
        {
            Programming p = Programming.Instance;

            if (licenseParameter.SoftwareLicenseFile.IsNullOrEmpty())
            {
                return new Result();
            }

            return p.RegisterLicenseInformationFile(licenseParameter.SoftwareLicenseFile);
        }

        /// <summary>
        /// Wraps the ticket activation result in a new Result for the caller.
        /// </summary>
        private static Result ActivateLicense(LicenseParameter licenseParameter)
        {
            Result retVal = new Result();

            var result = Programming.Instance.GetLicenseFromTicket(licenseParameter.TicketIds, licenseParameter.ServerUrl, true);
            retVal.AddResult(result);

            return retVal;
        }
    }
}
