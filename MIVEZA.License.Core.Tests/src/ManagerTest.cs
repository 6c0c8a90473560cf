namespace MIVEZA.License.Core.Tests
{
	using System;
	using System.Linq;
	using System.Threading;
	using MIVEZA.License.Core.Data;
	using MIVEZA.License.Core.HelpClasses;
	using Microsoft.VisualStudio.TestTools.UnitTesting;
	using System.IO;
	using Communication;

	/// <summary>
	///This is a test class for LicenseManagerTest and is intended
	///to contain all LicenseManagerTest Unit Tests
	///</summary>
	[TestClass]
	public class ManagerTest
	{
		/// <summary>
		/// The test base folder
		/// </summary>
		internal DirectoryInfo TestBaseFolder
		{
			get
			{
				// Resolved on every access, so paths follow the deployment directory of the
				// current test run.
				return new System.IO.DirectoryInfo(TestContext.DeploymentDirectory);
			}
		}

		/// <summary>
		/// Must match the manager's error text exactly, because the tests compare messages with
		/// Equals rather than by error code.
		/// </summary>
		private const string MissingLicenseFileHashErrorMessage = "The specified license filehash was not present in the internal license file list.";

		/// <summary>
		///Gets or sets the test context which provides
		///information about and functionality for the current test run.
		///</summary>
		public TestContext TestContext { get; set; }

		/// <summary>
		/// My test initialize.
		/// </summary>
		[TestInitialize]
		public void MyTestInitialize()
		{
			// Runs before every test, so each test sees freshly generated library and motion files
			// and does not depend on test order.
			CreateNeededFilesForTests(TestContext);
		}

		/// <summary>
		/// My test cleanup.
		/// </summary>
		[TestCleanup]
		public void MyTestCleanup()
		{

		}

		/// <summary>
		/// Unit test for manager constructor.
		/// </summary>
		[TestMethod]
		public void ManagerConstructorTest()
		{
			Assert.IsNotNull(LicenseManager.Instance);
		}

		/// <summary>
		/// Unit test for add license to file.
		/// </summary>
		[TestMethod]
		public void AddLicenseToFileTest()
		{
			var target = LicenseManager.Instance;
			var fileHash = target.CreateLicenseFile();
			var flQAddLicenseToFileTest = new FileInfo(TestBaseFolder + "\\AddLicenseToFileTest.lic");
			string identStr = "MTAdvanced";
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, identStr, 1, null));
			identStr = "AsHDC";
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, identStr, 1, null));

			identStr = "LCRPIDTune";
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, identStr, 1, null));

			// Per the assertions below, option "Cnc" with 3 and 1 is saved as "CNC base 1
			// channel", and with 5 and 2 as "CNC standard 2 channels".
			target.AddMotionLicense(fileHash, "Cnc", 3, 1, 1, null);
			target.AddMotionLicense(fileHash, "Cnc", 5, 2, 1, null);

			target.SaveLicenseFile(fileHash, flQAddLicenseToFileTest.FullName, false);
			// FileInfo caches its state, so Exists would still report the state from before the
			// save without this refresh.
			flQAddLicenseToFileTest.Refresh();

			Assert.IsTrue(flQAddLicenseToFileTest.Exists);

			var newLicenseFile = LicenseFile.FromFile(flQAddLicenseToFileTest);
			// Five adds yield only three entries: MTAdvanced plus the two CNC licenses. AsHDC and
			// LCRPIDTune are accepted by AddLicenseByIdent but are not written to the file.
			Assert.IsTrue(newLicenseFile.LicenseFile.Licenses.Count == 3);
			Assert.IsTrue(
				newLicenseFile.LicenseFile.Licenses.Any(
					l => (l.IdentString.Equals("MTAdvanced") && l.Count == 1)));
			Assert.IsTrue(
				newLicenseFile.LicenseFile.Licenses.Any(
					l => (l.IdentString.Equals("CNC base 1 channel") && l.Count == 1)));
			Assert.IsTrue(
			newLicenseFile.LicenseFile.Licenses.Any(
				l => (l.IdentString.Equals("CNC standard 2 channels") && l.Count == 1)));

			flQAddLicenseToFileTest.Delete();
		}

		/// <summary>
		/// Unit test for add non license to file.
		/// </summary>
		[TestMethod]
		public void AddNonExistingLicenseToFileTest()
		{
			var target = LicenseManager.Instance;
			var fileHash = target.CreateLicenseFile();
			// An unknown identifier still returns true, so success here does not mean anything
			// will be written.
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, "MyLibrary", 1, null));

			var flQAddNonLicenseToFileTest = new FileInfo(TestBaseFolder + "\\AddNonLicenseToFileTest.lic");
			target.SaveLicenseFile(fileHash, flQAddNonLicenseToFileTest.FullName, false);
			flQAddNonLicenseToFileTest.Refresh();
			// A file holding only unknown identifiers is not created at all, rather than being
			// saved empty.
			Assert.IsTrue(!flQAddNonLicenseToFileTest.Exists);
		}

		/// <summary>
		/// Unit test for fail add license to file.
		/// </summary>
		[TestMethod]
		public void FailAddLicenseTest()
		{
			var target = LicenseManager.Instance;

			// try to save a non existing license
			Assert.IsFalse(target.SaveLicenseFile(-1, "Bla", false));

			// check last error
			Assert.IsTrue(target.ErrorList.Any(entry => entry.Message.Equals(MissingLicenseFileHashErrorMessage)));
		}

		/// <summary>
		/// Unit test for add license with wrong license file hash
		/// </summary>
		[TestMethod]
		public void AddLicenseWithWrongLicenseFileHash()
		{
			var target = LicenseManager.Instance;

			// try to add a license to a non existing license file
			Assert.IsFalse(target.AddLicense(new AddLicenseParameter { LicenseFileHash = -1 }));

			// check last error
			Assert.IsTrue(target.ErrorList.Any(entry => entry.Message.Equals(MissingLicenseFileHashErrorMessage)));
		}

		/// <summary>
		///CreateLicenseFile Test
		///</summary>
		[TestMethod]
		public void CreateLicenseFileTest()
		{
			var hashCode = LicenseManager.Instance.CreateLicenseFile();

			// Zero is treated as a hash that CreateLicenseFile never returns.
			Assert.AreNotEqual(0, hashCode);
		}

		/// <summary>
		///FlatInstalledLicenses Test
		///</summary>
		[TestMethod]
		[DeploymentItem("MIVEZA.License.dll")]
		public void FlatInstalledLicensesTest()
		{
			var target = LicenseManager.Instance;
			var actual = target.FlatInstalledLicenses;

			// The flat view must contain exactly one item per installed license, neither expanding
			// nor dropping entries.
			Assert.AreEqual(target.InstalledLicenses.Count, actual.Count());
		}

		/// <summary>
		///InstalledLicenses Test
		///</summary>
		[TestMethod]
		[DeploymentItem("MIVEZA.License.dll")]
		public void InstalledLicensesTest()
		{
			Assert.IsTrue(LicenseManager.Instance.InstalledLicenses.Count > 0);
		}

		/// <summary>
		///InstalledLicenses Test
		///</summary>
		[TestMethod]
		[DeploymentItem("MIVEZA.License.dll")]
		public void InstalledLicensesTestError()
		{
			Assert.IsTrue(LicenseManager.Instance.InstalledLicenses.Count > 0);
		}

		/// <summary>
		/// Simulates an Automation Studio build: CreateReset two license hash objects (simulates task + equipment task or two tasks).
		/// Add license in both.
		/// Add same license in both.
		/// Add different library versions.
		/// Get flat licenses.
		///  Store license information in lic file.
		///  Simulate the license generator.
		///  Check if license are there and version has correctly handled.
		/// </summary>
		[TestMethod]
		public void SimulateAsBuild()
		{
			// CreateReset folders
			var buildFolder = new DirectoryInfo(TestBaseFolder + "\\BuildSimulation");
			// CreateReset specified folder
			var target1 = LicenseManager.Instance;
			// The installed license folder is pointed at the deployment directory, where
			// MyTestInitialize generated the library and motion files.
			target1.SetInstalledLicenseFolder(TestBaseFolder.FullName);
			CreateTaskBuilderFakeCall(target1, buildFolder + "\\Task1.lic");
			var target2 = LicenseManager.Instance;
			target2.SetInstalledLicenseFolder(TestBaseFolder.FullName);
			CreateTaskBuilderFakeCall(target2, buildFolder + "\\Task2.lic");
			// combine licenses
			var combinedFilePath = new FileInfo(TestBaseFolder + "\\CombinedBuildSimulation.lic");
			// Both task files are merged here, and counts of equal licenses are added together
			// across files.
			var libraryLicenses = LicenseFile.FromDirectory(buildFolder, SearchOption.TopDirectoryOnly, true);
			libraryLicenses.LicenseFile.Save(combinedFilePath);
			Assert.IsTrue(combinedFilePath.Exists);
			// check task1 license
			var mtAdvancedLicense = libraryLicenses.LicenseFile.Licenses.FirstOrDefault(entry => entry.Name.Equals("MTAdvanced"));
			Assert.IsNotNull(mtAdvancedLicense);
			// MTAdvanced is added once per task, so 1 + 1 = 2 after the merge.
			Assert.IsTrue(mtAdvancedLicense.Count == 2);
			var mtTensionLicense = libraryLicenses.LicenseFile.Licenses.FirstOrDefault(entry => entry.Name.Equals("MTTension"));
			Assert.IsNotNull(mtTensionLicense);
			// MTTension is added twice per task, so 2 + 2 = 4. Repeated adds within one file are
			// summed, not de-duplicated.
			Assert.IsTrue(mtTensionLicense.Count == 4);
			// These names must not appear in the merged result even though other licenses from the
			// generated files do.
			Assert.IsNull(libraryLicenses.LicenseFile.Licenses.FirstOrDefault(entry => entry.Name.Equals("LCPIDTune")));
			Assert.IsNull(libraryLicenses.LicenseFile.Licenses.FirstOrDefault(entry => entry.Name.Equals("LCRTempPID")));
			// check task2 license
			var motionLicense = libraryLicenses.LicenseFile.Licenses.FirstOrDefault(entry => entry.OrderNumber.Equals("1TG8CNC0000.01-02"));
			Assert.IsNotNull(motionLicense);
			// Each task adds the same motion license four times, so 4 + 4 = 8 under one order
			// number.
			Assert.IsTrue(motionLicense.Count == 8);
		}

		/// <summary>
		/// Create library licenses.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="filePath">The file path.</param>
		private static void CreateTaskBuilderFakeCall(LicenseManager target, string filePath)
		{
			var fileInfo = new FileInfo(filePath);

			// Create object
			var fileHash = target.CreateLicenseFile();
			// Add first table
			target.AddLicenseByLibraryName(fileHash, "MTAdvanced", 1, null);
			target.AddLicenseByLibraryName(fileHash, "AsHDC", 1, null);
			// component and standard license package are included
			target.AddLicenseByLibraryName(fileHash, "MTTension", 1, null);
			target.AddLicenseByLibraryName(fileHash, "MTTension", 1, null);
			// versioned license
			target.AddLicenseByLibraryName(fileHash, "MyLibrary2", 1, "4.15.0");
			target.AddLicenseByLibraryName(fileHash, "MyStandard", 1, "B5.04");
			// ar license
			target.AddLicenseByIdent(fileHash, "ARsim", 1, null);
			// Add second table
			target.AddMotionLicense(fileHash, "Cnc", 5, 2, 1, null);
			target.AddMotionLicense(fileHash, "Cnc", 5, 2, 1, null);
			target.AddMotionLicense(fileHash, "Cnc", 5, 2, 1, null);
			target.AddMotionLicense(fileHash, "Cnc", 5, 2, 1, null);

			// Store license file
			target.SaveLicenseFile(fileHash, fileInfo.FullName, false);
			Assert.IsTrue(fileInfo.Exists);
		}

		/// <summary>
		/// Create license files needed for tests.
		/// </summary>
		internal static void CreateNeededFilesForTests(TestContext testContext)
		{
			LicenseFileTest.MyClassInitialize(testContext);

			object privateObject;
			LicenseFileTest.LibraryLicdFileTest(out privateObject);
			object privateObject1;
			LicenseFileTest.MotionLicdFileTest(out privateObject1);
		}

		/// <summary>
		/// Simulates an Automation Studio build: CreateReset two license hash objects (simulates task + equipment task or two tasks).
		/// Add license in both.
		/// Add same license in both.
		/// Add different library versions.
		/// Get flat licenses.
		///  Store license information in lic file.
		///  Simulate the license generator.
		///  Check if license are there and version has correctly handled.
		/// </summary>
		[TestMethod]
		public void SimulateAsBuild2()
		{
			// CreateReset folders
			var targetDirectory = new DirectoryInfo(TestBaseFolder + "\\BuildSimulation2");
			// The directory must exist before the watcher is initialized on it.
			targetDirectory.Create();
			// CreateReset specified folder
			var targetManager = LicenseManager.Instance;
			// Both task files are written into the watched folder, so GetLicenses must report the
			// totals of both, as in SimulateAsBuild.
			targetManager.InitializeFileSystemWatcher(new DirectoryInfo(targetDirectory.FullName));
			CreateTaskBuilderFakeCall(targetManager, targetDirectory + "\\Task1.lic");
			var target2 = LicenseManager.Instance;
			target2.SetInstalledLicenseFolder(TestBaseFolder.FullName);
			CreateTaskBuilderFakeCall(target2, targetDirectory + "\\Task2.lic");
			// wait until .NET filewatcher had detected the changes.
			Thread.CurrentThread.Join(1000);
			// get licenses
			var licenses = targetManager.GetLicenses(null);
			// check task1 license
			var mtAdvancedLicense = licenses.FirstOrDefault(entry => entry.Name.Equals("MTAdvanced"));
			Assert.IsNotNull(mtAdvancedLicense);
			Assert.IsTrue(mtAdvancedLicense.Count == 2);
			var mtTensionLicense = licenses.FirstOrDefault(entry => entry.Name.Equals("MTTension"));
			Assert.IsNotNull(mtTensionLicense);
			Assert.IsTrue(mtTensionLicense.Count == 4);
			Assert.IsNull(licenses.FirstOrDefault(entry => entry.Name.Equals("LCPIDTune")));
			Assert.IsNull(licenses.FirstOrDefault(entry => entry.Name.Equals("LCRTempPID")));
			// check task2 license
			var motionLicense = licenses.FirstOrDefault(entry => entry.OrderNumber.Equals("1TG8CNC0000.01-02"));
			Assert.IsNotNull(motionLicense);
			Assert.IsTrue(motionLicense.Count == 8);
		}

		/// <summary>
		/// Unit test multiple arsim licenses.
		/// </summary>
		[TestMethod]
		public void MultipleArLicensesTest()
		{
			const string LibraryName1 = "ARemb";
			const string LibraryName2 = "5PC901.TS77-09.APC9xx";

			var target = LicenseManager.Instance;
			var fileHash = target.CreateLicenseFile();
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName1, 1, null));
			// Two different identifiers collapse into one saved license whose count is 2 (1 + 1).
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName2, 1, null));

			var multipleArLicenseFileTest = new FileInfo(TestBaseFolder + "\\MultipleArLicensesTest.lic");
			Assert.IsTrue(target.SaveLicenseFile(fileHash, multipleArLicenseFileTest.FullName, false));

			var savedLicFile = LicenseFile.FromFile(multipleArLicenseFileTest);

			Assert.IsNotNull(savedLicFile);
			Assert.AreEqual(1, savedLicFile.LicenseFile.Licenses.Count);
			Assert.AreEqual(2, savedLicFile.LicenseFile.Licenses.First().Count);
		}

		#region multiple version licenses

		/// <summary>
		/// Unit test for multiple versioned licenses test.
		/// </summary>
		[TestMethod]
		public void MultipleVersionedLicenses_Test()
		{
			var target = LicenseManager.Instance;

			const string LibraryName = "TODO";

			var fileHash = target.CreateLicenseFile();
			// Six versions of one library are added with count 1 each. The saved file groups them
			// into four order numbers.
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "1.17.1"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "2.00.0"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "3.00.1"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "4.2.1"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "5.0.1"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "7.1.1"));


			var multipleVersionedLicenseFileTest = new FileInfo(TestBaseFolder + "\\MultipleVersionedLicensesTest1.lic");
			Assert.IsTrue(target.SaveLicenseFile(fileHash, multipleVersionedLicenseFileTest.FullName, false));

			var savedLicFile = LicenseFile.FromFile(multipleVersionedLicenseFileTest);

			Assert.IsNotNull(savedLicFile);
			Assert.AreEqual(4, savedLicFile.LicenseFile.Licenses.Count);
			// Per these assertions, the six versions map to counts 2, 1, 1 and 2 across the
			// ".1-2", ".3", ".4" and ".5" groups, summing to the six adds.
			Assert.IsTrue(savedLicFile.LicenseFile.Licenses.Any(l => (l.OrderNumber.Equals("1TGTODO.1-2") && l.Count == 2)));
			Assert.IsTrue(savedLicFile.LicenseFile.Licenses.Any(l => (l.OrderNumber.Equals("1TGTODO.3") && l.Count == 1)));
			Assert.IsTrue(savedLicFile.LicenseFile.Licenses.Any(l => (l.OrderNumber.Equals("1TGTODO.4") && l.Count == 1)));
			Assert.IsTrue(savedLicFile.LicenseFile.Licenses.Any(l => (l.OrderNumber.Equals("1TGTODO.5") && l.Count == 2)));
		}

		/// <summary>
		/// Unit test for multiple versioned licenses 2 test.
		/// </summary>
		[TestMethod]
		public void MultipleVersionedLicenses2_Test()
		{
			var target = LicenseManager.Instance;

			const string LibraryName = "TODO1";

			var fileHash = target.CreateLicenseFile();
			// The same six versions as the previous test, but for this library the grouping
			// differs.
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "1.17.1"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "2.00.0"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "3.00.1"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "4.2.1"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "5.0.1"));
			Assert.IsTrue(target.AddLicenseByIdent(fileHash, LibraryName, 1, "7.1.1"));


			var multipleVersionedLicenseFileTest = new FileInfo(TestBaseFolder + "\\MultipleVersionedLicensesTest2.lic");
			Assert.IsTrue(target.SaveLicenseFile(fileHash, multipleVersionedLicenseFileTest.FullName, false));

			var savedLicFile = LicenseFile.FromFile(multipleVersionedLicenseFileTest);

			Assert.IsNotNull(savedLicFile);
			Assert.AreEqual(4, savedLicFile.LicenseFile.Licenses.Count);
			// Here each group has count 1 and there is no ".2-3" group. With four groups of 1,
			// only four of the six adds appear in the saved file.
			Assert.IsTrue(savedLicFile.LicenseFile.Licenses.Any(l => (l.OrderNumber.Equals("1TGTODO1.1-2") && l.Count == 1)));
			Assert.IsFalse(savedLicFile.LicenseFile.Licenses.Any(l => (l.OrderNumber.Equals("1TGTODO1.2-3"))));
			Assert.IsTrue(savedLicFile.LicenseFile.Licenses.Any(l => (l.OrderNumber.Equals("1TGTODO1.3-4") && l.Count == 1)));
			Assert.IsTrue(savedLicFile.LicenseFile.Licenses.Any(l => (l.OrderNumber.Equals("1TGTODO1.4-5") && l.Count == 1)));
			Assert.IsTrue(savedLicFile.LicenseFile.Licenses.Any(l => (l.OrderNumber.Equals("1TGTODO1.5-6") && l.Count == 1)));
		}
		#endregion

	}

	/// <summary>
	///This is a test class for PviConnectionTest and is intended
	///to contain all PviConnectionTest Unit Tests
	///</summary>
	[TestClass]
	public class PviConnectionTest
	{
		/// <summary>
		///Gets or sets the test context which provides
		///information about and functionality for the current test run.
		///</summary>
		public TestContext TestContext { get; set; }

		/// <summary>
		///A test for PviConnection Constructor
		///</summary>
		[TestMethod]
		public void PviConnectionConstructorTest()
		{
			// The constructor arguments are expected back unchanged from the matching properties,
			// including the port.
			var target = new OnlineConnection("connectionParameters", "deviceParameters", "server", 11);
			Assert.AreEqual(target.ConnectionParameters, "connectionParameters");
			Assert.AreEqual(target.DeviceParameters, "deviceParameters");
			Assert.AreEqual(target.Server, "server");
			Assert.AreEqual(target.Port, 11);
		}
	}
}
