using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MIVEZA.License.Core.Communication;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.License.UI.Tests
{
    /// <summary>The licence UI's jobs, run to the licence runtime and portal stand-ins' refusal.</summary>
    [TestClass]
    public class LicenseUiTests
    {
        private static readonly string Program = typeof(MainForm).Assembly.Location;

        private static readonly string PortalUrl = Environment.GetEnvironmentVariable("LICENSE_PORTAL_URL") ?? "http://127.0.0.1:18080/gatewaysExt";

        private static readonly string Home = Path.Combine(Path.GetTempPath(), "license-ui-tests");

        [ClassInitialize]
        public static void UseOwnSettingsFolder(TestContext context)
        {
            // The settings file is the user's: the tests keep theirs in a folder of their own.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
        }

        private static string Run(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Program + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.IsTrue(process.WaitForExit(60000));
                return output;
            }
        }

        [TestMethod]
        public void CommandLineActivationPrintsTheRefusal()
        {
            StringAssert.Contains(Run("-LicenseKey", "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY"), "No CmContainer was found");

            string parameters = Path.Combine(Path.GetTempPath(), "license-ui-parameters.xml");
            File.WriteAllText(parameters, "<LicenseParameter><SoftwareLicenseFile>" + Program + "</SoftwareLicenseFile><LicenseKey>ABCDE-FGHIJ-KLMNO-PQRST-UVWXY</LicenseKey></LicenseParameter>");
            StringAssert.Contains(Run("-p", parameters), "No CmContainer was found");
        }

        [TestMethod]
        public void MainWindowOpensOnItsMainPage()
        {
            using (var form = new MainForm((LicenseParameter)null))
            {
                form.Show();
                Application.DoEvents();
                Assert.IsTrue(form.Controls.OfType<Panel>().Any(panel => panel.Controls.OfType<MainPageUserControl>().Any()));
                form.Close();
            }
        }

        /// <summary>The credential store is the user's (a file in the home folder): the tests keep their own.</summary>
        private static void WithOwnHome(System.Action action)
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }

        private static Control Named(Control parent, string name)
        {
            return parent.Controls.Find(name, true).Single();
        }

        [TestMethod]
        public void OptionsEnteredBesideTheirLabelsAreKept()
        {
            WithOwnHome(() =>
            {
                ExtendedSettingsProvider.DeleteLicenseServers(10);
                using (var form = new OptionsForm())
                {
                    form.Show();
                    Application.DoEvents();
                    Assert.IsTrue(form.Width <= 1024 && form.Height <= 768, "the dialog fits a 1024 x 768 screen");
                    Assert.IsTrue(Named(form, "okButton").Top > Named(form, "mainPanel").Bottom, "OK and Cancel at the bottom");
                    foreach (var box in new[] { "serverName", "url", "userName", "password", "timeout", "proxyDomain", "proxyUserName", "proxyUserPassword" })
                    {
                        Control label = Named(form, box + "Label"), input = Named(form, box == "timeout" ? "timeoutNumericUpDown" : box + "TextBox");
                        Assert.IsTrue(label.Right < input.Left && Math.Abs(label.Top - input.Top) < input.Height, box + ": the box sits beside its label");
                    }

                    ((ToolStrip)Named(form, "licenseServerToolStrip")).Items["newServerToolStripButton"].PerformClick();
                    Named(form, "serverNameTextBox").Text = "Local portal";
                    Named(form, "urlTextBox").Text = PortalUrl;
                    Named(form, "userNameTextBox").Text = "user1";
                    Named(form, "passwordTextBox").Text = "secret1";
                    ((Button)Named(form, "licenseServerOkButton")).PerformClick();
                    ((NumericUpDown)Named(form, "timeoutNumericUpDown")).Value = 42;
                    Named(form, "proxyDomainTextBox").Text = "domain";
                    Named(form, "proxyUserNameTextBox").Text = "proxyUser";
                    Named(form, "proxyUserPasswordTextBox").Text = "proxySecret";
                    ((Button)Named(form, "okButton")).PerformClick();
                    Assert.AreEqual(DialogResult.OK, form.DialogResult);
                }

                var servers = ExtendedSettingsProvider.GetLicenseServers();
                Assert.AreEqual(2, servers.Count);
                Assert.AreEqual("user1", servers[1].UserName);
                Assert.AreEqual("secret1", servers[1].Password);
                Assert.AreEqual(1, ExtendedSettingsProvider.GetDefaultServerIndex(), "a server added becomes the default");
                Assert.AreEqual(42, ExtendedSettingsProvider.GetServerTimeout());
                Assert.AreEqual("proxySecret", ExtendedSettingsProvider.GetProxyData().Password);

                ExtendedSettingsProvider.DeleteLicenseServers(10);
                Assert.AreEqual(1, ExtendedSettingsProvider.GetLicenseServers().Count);
            });
        }

        [TestMethod]
        public void LicenseFilePageOpensForAContextFile()
        {
            // The page asks the default server at once: the licence portal stand-in of this machine, not the default
            // portal on the Internet.
            WithOwnHome(() => ExtendedSettingsProvider.SetLicenseServers(new List<LicenseServer>
            {
                new LicenseServer("https://license-gateway.example/gatewaysExt", "", "", ResourceStrings.BRLicenseServerHTTPS, 30),
                new LicenseServer(PortalUrl, "", "", "Local portal", 30)
            }));
            ExtendedSettingsProvider.SetDefaultServerIndex(1);
            var contextFile = new FileInfo(Path.Combine(Path.GetTempPath(), "license-ui.WibuCmRaC"));
            File.WriteAllText(contextFile.FullName, "context");
            using (var form = new Form())
            using (var page = new CreateLicenseFilePageUserControl(contextFile, null))
            {
                // The page fills its lists on threads of its own that reach the controls through Invoke: serve them.
                form.Controls.Add(page);
                form.Show();
                for (var until = DateTime.Now.AddSeconds(3); DateTime.Now < until; System.Threading.Thread.Sleep(20))
                    Application.DoEvents();
                var label = page.Controls.Find("dongleFileLabel", true).Single();
                Assert.AreEqual(string.Format(ResourceStrings.SelectedDongle, contextFile.Name), label.Text);
            }
        }
    }
}
