/*
 * Unit tests for LicenseFile that build license trees in memory, add them, save them to disk and
 * load them back from a file or a folder. Two static fields, set once by the class initializer,
 * give every test and helper a shared place under the deployment folder. SaveTest writes the
 * 100-entry UnitTest.lic that the add-file and directory tests read back. Two helpers copy
 * embedded .licd resources to disk, check their loaded content and hand back the load result,
 * which the combine test merges, saves and reloads.
 */
namespace MIVEZA.License.Core.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using MIVEZA.License.Core.Data;
    using VALVINOR.TechnologyGuarding.Utility.Extensions;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    ///This is a test class for LicenseFileTest and is intended
    ///to contain all LicenseFileTest Unit Tests
    ///</summary>
    [TestClass()]
    public class LicenseFileTest
    {
        #region private fields

        /// <summary>
        /// Full path of the 100-entry file written by SaveTest; it sits in the UnitTest subfolder
        /// of _testLicenseFileDirectory.
        /// </summary>
        private static string _testLicenseFilePath;

        /// <summary>
        /// Folder that the resource helpers write their .licd files into and the combine test saves
        /// Combined.licd into.
        /// </summary>
        private static DirectoryInfo _testLicenseFileDirectory;

        #endregion

        #region public properties

        public TestContext TestContext { get; set; }

        #endregion

        #region test initialization

        /// <summary>
        /// Runs once before any test of the class, so both static paths are set before any test or
        /// static helper uses them.
        /// </summary>
        [ClassInitialize]
        public static void MyClassInitialize(TestContext testContext)
        {
            _testLicenseFilePath = Path.Combine(testContext.DeploymentDirectory, "LicenseFileTest\\UnitTest\\UnitTest.lic");
            _testLicenseFileDirectory = new DirectoryInfo(Path.Combine(testContext.DeploymentDirectory, "LicenseFileTest"));
        }

        [TestInitialize()]
        public void MyTestInitialize()
        {
        }

        [TestCleanup()]
        public void MyTestCleanup()
        {
        }

        #endregion
        
        /// <summary>
        ///A test for LicenseFile Constructor
        ///</summary>
        [TestMethod()]
        public void LicenseFileConstructorTest()
        {
            var target = new LicenseFile(false);
            Assert.AreNotEqual(null, target);
        }

        /// <summary>
        /// Builds count top-level licenses, each with four function-block sub-licenses linked both
        /// ways through ParentLicense and SubLicenses. Values follow the loop index, so for count 2
        /// the names are Library_0 and Library_1 with order numbers 1A7120.M and 1A7121.M; a count
        /// of zero gives an empty list.
        /// </summary>
        public static List<LicenseData> CreateTestLicense(int count)
        {
            var licenses = new List<LicenseData>();
            for (var licenseCount = 0; licenseCount < count; licenseCount++)
            {
                var actual = new LicenseData();
                actual.Properties.UpdateValue("Name", string.Format("Library_{0}", licenseCount));
                actual.Properties.UpdateValue("OrderNumber", string.Format("1A712{0}.M", licenseCount));
                actual.Properties.UpdateValue("Version", "1.23.4");
                actual.Properties.UpdateValue("Category", "Library");
                // The product code is stored as the int index, not as a string like the other
                // values.
                actual.Properties.UpdateValue("Productcode", licenseCount);
                for (var fubCount = 0; fubCount < 4; fubCount++)
                {
                    var fub = new LicenseData();
                    fub.Properties.UpdateValue("Name", string.Format("Fub_{0}", fubCount));
                    fub.Properties.UpdateValue("OrderNumber", string.Format("1B712{0}.M", fubCount));
                    fub.Properties.UpdateValue("DatyTypeName","MyFub");
                    fub.Properties.UpdateValue("ApplicationModuleName", string.Format("App_{0}", fubCount));
                    fub.Properties.UpdateValue("Category", "FunctionBlock");
                    // The parent link is set before the child is added, so each sub-license
                    // already points back to its owner.
                    fub.ParentLicense = actual;
                    actual.SubLicenses.Add(fub);
                }
                licenses.Add(actual);
            }
            return licenses;
        }

        /// <summary>
        ///A test for Licenses.Add
        ///</summary>
        [TestMethod()]
        public void AddLicenseTest()
        {
            var target = new LicenseFile(false);
            var license = CreateTestLicense(1).First();
            target.AddLicense(license);
            Assert.AreEqual(target.Licenses.Count, 1);
            Assert.AreEqual(true ,target.Licenses.Contains(license));
        }

        /// <summary>
        ///A test for AddLicenseFile
        ///</summary>
        [TestMethod()]
        public void AddLicenseFileTest()
        {
            // Writes UnitTest.lic first, so this test does not depend on SaveTest having run
            // earlier.
            SaveTest(); // ensure that the license file with 100 entries exists

            var target = new LicenseFile(false);
            var resultA = LicenseFile.FromFile(new FileInfo(_testLicenseFilePath));
            // Expecting 100 checks that every license of the loaded file is carried over into the
            // empty target.
            target.AddLicenseFile(resultA.LicenseFile);
            Assert.AreEqual(100, target.Licenses.Count);
        }

        /// <summary>
        ///A test for FromDirectory
        ///</summary>
        [TestMethod()]
        public void FromDirectoryTest()
        {
            SaveTest(); // ensure that there exists a license file with 100 entries

            var licenseFile = new FileInfo(_testLicenseFilePath);
            // The search starts at the UnitTest subfolder, so the .licd files that the resource
            // helpers write into its parent folder are outside its scope and only the 100 saved
            // entries are expected.
            var result = LicenseFile.FromDirectory(licenseFile.Directory, SearchOption.AllDirectories, true);

            Assert.AreEqual(100, result.LicenseFile.Licenses.Count);
        }

        /// <summary>
        ///A test for Save
        ///</summary>
        [TestMethod()]
        public void SaveTest()
        {
            var target = new LicenseFile(false);
            var licenseFile = new FileInfo(_testLicenseFilePath);
            // 100 licenses with four sub-licenses each; the 100 count is what AddLicenseFileTest,
            // FromDirectoryTest and FromFileTest expect after loading.
            var licenses = CreateTestLicense(100);
            foreach (var license in licenses)
            {
                target.AddLicense(license);
            }
            target.Save(licenseFile);

            Assert.IsTrue(licenseFile.Exists);
            Assert.AreEqual(licenses.Count, target.Licenses.Count);
        }

        /// <summary>
        ///A test for FromFile
        ///</summary>
        [TestMethod()]
        public void FromFileTest()
        {
            // Unlike the tests above, this one does not call SaveTest, so UnitTest.lic with 100
            // entries must already exist when it runs.
            var actual = LicenseFile.FromFile(new FileInfo(_testLicenseFilePath));
            Assert.AreEqual(actual.LicenseFile.Licenses.Count, 100);
        }

        /// <summary>
        ///A test for Licenses
        ///</summary>
        [TestMethod()]
        public void LicensesTest()
        {
            var target = new LicenseFile(false);
            Assert.IsTrue(target.Licenses.Count == 0);
        }

        /// <summary>
        /// Static helper, not a test method; the combine test calls it to get a loaded
        /// Library.licd. The result goes out as an object that the caller casts to
        /// Results.GetLicenseFileResult.
        /// </summary>
        public static void LibraryLicdFileTest(out object file)
        {
            // Creating the folder is done here because this helper may run before anything else
            // has written to it.
            _testLicenseFileDirectory.Create();
            var testLicenseFile = File.Create(_testLicenseFileDirectory.FullName + "\\Library.licd");
            testLicenseFile.Write(Properties.Resources.Library, 0, Properties.Resources.Library.Length);
            testLicenseFile.Flush();
            // The stream is closed before FromFile reads the path, so the whole resource is on
            // disk when it is loaded.
            testLicenseFile.Close();

            var licenseResult = LicenseFile.FromFile(new FileInfo(testLicenseFile.Name));
            Assert.IsNotNull(licenseResult);
            Assert.AreEqual(6, licenseResult.LicenseFile.Licenses.Count);
            // FirstOrDefault yields null when no entry has the name, so the following IsNotNull
            // fails the test before SubLicenses is touched.
            var license = licenseResult.LicenseFile.Licenses.FirstOrDefault(entry => entry.Name.Equals("MTAdvanced"));
            Assert.IsNotNull(license);
            Assert.AreEqual(0, license.SubLicenses.Count);

            license = licenseResult.LicenseFile.Licenses.FirstOrDefault(entry => entry.Name.Equals("AsHDC"));
            Assert.IsNotNull(license);
            Assert.AreEqual(0, license.SubLicenses.Count);

            license = licenseResult.LicenseFile.Licenses.FirstOrDefault(entry => entry.Name.Equals("MTTension"));
            Assert.IsNotNull(license);
            Assert.AreEqual("1TG7410.M", license.OrderNumber);
            Assert.AreEqual(0, license.SubLicenses.Count);

            license = licenseResult.LicenseFile.Licenses.FirstOrDefault(entry => entry.Name.Equals("MTRegister"));
            Assert.IsNotNull(license);
            Assert.AreEqual("1TG7450.1", license.OrderNumber);
            Assert.AreEqual(0, license.SubLicenses.Count);

            file = licenseResult;
        }

        /// <summary>
        /// Same write, close and load pattern as LibraryLicdFileTest, for the Motion resource with
        /// 20 entries.
        /// </summary>
        public static void MotionLicdFileTest(out object file)
        {
            _testLicenseFileDirectory.Create();
            var testLicenseFile = File.Create(_testLicenseFileDirectory.FullName + "\\Motion.licd");
            testLicenseFile.Write(Properties.Resources.Motion, 0, Properties.Resources.Motion.Length);
            testLicenseFile.Flush();
            testLicenseFile.Close();

            var licenseResult = LicenseFile.FromFile(new FileInfo(testLicenseFile.Name));
            Assert.IsNotNull(licenseResult);
            Assert.AreEqual(20, licenseResult.LicenseFile.Licenses.Count);

            // The three axis-count groups of five add up to 15 entries, and the Cnc and Sdc type
            // groups add up to all 20.
            var licenses = licenseResult.LicenseFile.Licenses.Where(entry => entry.AxisCount == 4);
            Assert.IsNotNull(licenses);
            Assert.AreEqual(5, licenses.Count());
            
            licenses = licenseResult.LicenseFile.Licenses.Where(entry => entry.AxisCount == 8);
            Assert.IsNotNull(licenses);
            Assert.AreEqual(5, licenses.Count());

            licenses = licenseResult.LicenseFile.Licenses.Where(entry => entry.AxisCount == 9);
            Assert.IsNotNull(licenses);
            Assert.AreEqual(5, licenses.Count());

            licenses = licenseResult.LicenseFile.Licenses.Where(entry => entry.ChannelCount == 1);
            Assert.IsNotNull(licenses);
            Assert.AreEqual(4, licenses.Count()); // no ACOPOScontrol license - I know but the ArConfig will detect it as an Acp10 - ArConfig

            licenses = licenseResult.LicenseFile.Licenses.Where(entry => entry.Type == "Cnc");
            Assert.IsNotNull(licenses);
            Assert.AreEqual(15, licenses.Count());

            licenses = licenseResult.LicenseFile.Licenses.Where(entry => entry.Type == "Sdc");
            Assert.IsNotNull(licenses);
            Assert.AreEqual(5, licenses.Count());

            //dummy configured license for parameter checks
            licenses = licenseResult.LicenseFile.Licenses.Where(entry => entry.AxisCount > 4 && entry.AxisCount < 9 && entry.ChannelCount == 4);
            Assert.IsNotNull(licenses);
            Assert.AreEqual(1, licenses.Count());

            file = licenseResult;
        }

        [TestMethod]
        public void CombineResourceLicdFileTest()
        {
            // One out variable is reused for both helpers, so each cast below must follow its own
            // helper call.
            object file;
            LibraryLicdFileTest(out file);
            var libraryLicenseFile = file as Results.GetLicenseFileResult;
            Assert.IsNotNull(libraryLicenseFile);
            Assert.IsNotNull(libraryLicenseFile.LicenseFile);

            MotionLicdFileTest(out file);
            var motionLicenseFile = file as Results.GetLicenseFileResult;
            Assert.IsNotNull(motionLicenseFile);
            Assert.IsNotNull(motionLicenseFile.LicenseFile);

            var combinedFile = new LicenseFile(false);
            combinedFile.AddLicenseFile(libraryLicenseFile.LicenseFile);
            combinedFile.AddLicenseFile(motionLicenseFile.LicenseFile);

            // 6 library plus 20 motion entries give 26, so adding the second file must keep every
            // entry of the first.
            Assert.AreEqual(26, combinedFile.Licenses.Count);

            // The path is built from the DirectoryInfo's string form, which here is the full
            // combined path given in the class initializer.
            var saveFile = new FileInfo(_testLicenseFileDirectory + "\\Combined.licd");
            combinedFile.Save(saveFile);

            // Reloading the saved file and finding 26 again checks that the merged set survives a
            // save and load round trip.
            var loadedFile = LicenseFile.FromFile(saveFile);
            Assert.AreEqual(26, loadedFile.LicenseFile.Licenses.Count);

            // delete test file
            saveFile.Delete();
        }
    }
}
