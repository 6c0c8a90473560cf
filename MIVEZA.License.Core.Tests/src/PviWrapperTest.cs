/*
 * Exercises the Programming singleton over an online connection. MyClassInitialize subscribes a
 * static handler to its ConnectionInitialized event. ConnectTest then starts the connection and
 * polls until that handler clears a static wait flag, and the other tests call ConnectTest before
 * they query license containers. The outcome travels from the event arguments into a static field
 * that ConnectTest asserts, and MyTestCleanup tears the connection down after each test.
 * ConnectTest first calls Assert.Inconclusive, which throws, so every test that calls it ends
 * inconclusive before any connection code runs.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Results;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.License.Core.Tests
{
    /// <summary>
    ///     Zusammenfassungsbeschreibung für PviWrapperTest
    /// </summary>
    [TestClass]
    public class PviWrapperTest
    {
        /// <summary>
        /// Built once when the class is first used and shared by all tests; the two parameter
        /// strings are passed to InitializeConnection as they stand.
        /// </summary>
        private static readonly OnlineConnection Connection = new OnlineConnection("/RT=1000 /AM=* /DAIP=10.43.49.123 /REPO=11159 /ANSL=1", "/IF=tcpip /LOPO=11159 /SA=3");
        /// <summary>
        /// Starts true and is cleared only by ProgrammingInstanceConnectionInitialized, which ends
        /// the polling loop in ConnectTest.
        /// </summary>
        private static bool _waitForConnection = true;
        private static Programming _programmingInstance;
        /// <summary>
        /// Holds the Initialized value of the latest event, read by ConnectTest once the wait is
        /// over.
        /// </summary>
        private static bool _connectionInitialized;

        /// <summary>
        ///     Ruft den Textkontext mit Informationen über
        ///     den aktuellen Testlauf sowie Funktionalität ab oder legt diese fest.
        /// </summary>
        public TestContext TestContext { get; set; }

        #region Zusätzliche Testattribute

        //Sie können beim Schreiben der Tests folgende zusätzliche Attribute verwenden:
        //Verwenden Sie ClassInitialize, um vor Ausführung des ersten Tests in der Klasse Code auszuführen.
        [ClassInitialize()]
        public static void MyClassInitialize(TestContext testContext)
        {
            // The handler is subscribed once for the whole class and writes static fields, so
            // every test instance sees the result.
            _programmingInstance = Programming.Instance;
            _programmingInstance.ConnectionInitialized += ProgrammingInstanceConnectionInitialized;
        }

        //Verwenden Sie ClassCleanup, um nach Ausführung aller Tests in einer Klasse Code auszuführen.
        [ClassCleanup()]
        public static void MyClassCleanup()
        {
        }

        //Verwenden Sie TestInitialize, um vor jedem Test Code auszuführen.
        [TestInitialize()]
        public void MyTestInitialize()
        {
           
        }

        //Verwenden Sie TestCleanup, um nach jedem Test Code auszuführen.
        [TestCleanup()]
        public void MyTestCleanup()
        {
            // Runs after every test, including inconclusive ones, so the next test does not
            // inherit a connection that ConnectTest may have opened.
            _programmingInstance.DeInitializeConnection();
        }

        #endregion

        [TestMethod]
        public void ConnectTest()
        {
            // Assert.Inconclusive throws, so nothing below runs; this test and every test that
            // calls it report inconclusive unless this line is removed for a run against a live
            // target.
            Assert.Inconclusive("This test is not done per default because an valid online connection is needed!");

            _programmingInstance.InitializeConnection(Connection);

            // Joining the current thread with a timeout just waits 50 ms per pass; there is no
            // upper limit, so the test blocks if ConnectionInitialized is never raised.
            while (_waitForConnection)
            {
                Thread.CurrentThread.Join(50);
            }

            // The test passes or fails on the reported Initialized value, not merely on the wait
            // ending.
            Assert.IsTrue(_connectionInitialized);
        }

        /// <summary>
        /// Handler for ConnectionInitialized; it releases the wait in ConnectTest and records
        /// whether the connection came up.
        /// </summary>
        private static void ProgrammingInstanceConnectionInitialized(object sender, OnlineConnectionInitializedEventArgs eventArgs)
        {
            _waitForConnection = false;
            _connectionInitialized = eventArgs.Initialized;
        }

        [TestMethod]
        public void SimulateConnectionInterrupt()
        {
            ConnectTest();

            // FirstOrDefault yields null when no process of that name runs, and the
            // null-conditional call then skips Kill.
            var pviMan =  Process.GetProcessesByName("PviMan").FirstOrDefault();
            pviMan?.Kill();
        }

        [TestMethod]
        public void GetDonglesFromTarget()
        {
            ConnectTest();

            // Relies on the connection opened by ConnectTest; at least one container must be
            // returned.
            var result = _programmingInstance.GetLicenseContainers();
            Assert.IsNotNull(result);
            Assert.IsTrue(result.LicenseContainers.Count > 0);

            foreach (var item in result.LicenseContainers)
            {
            }
        }

        [TestMethod]
        public void GetLicensesFromTarget()
        {
            ConnectTest();

            var result = _programmingInstance.GetLicenseContainers();
            Assert.IsNotNull(result);
            Assert.IsTrue(result.LicenseContainers.Count > 0);

            foreach (var item in result.LicenseContainers)
            {
                var stopWatch = new Stopwatch();
                stopWatch.Start();
                // Each container is queried on its own; a non-null result with a non-null Licenses
                // list passes, whatever the count, including zero.
                var getLicensesResult = item.GetLicenses();
                stopWatch.Stop();
                Assert.IsNotNull(getLicensesResult);
                Assert.IsNotNull(getLicensesResult.Licenses);
                foreach (var license in getLicensesResult.Licenses)
                {
                }
                if (getLicensesResult.StatusMessages.Any())
                {
                    foreach (var message in getLicensesResult.StatusMessages)
                    {
                    }
                }
            }
        }

        [TestMethod]
        public void GetContextFileBufferFromContainer()
        {
            ConnectTest();

            var result = _programmingInstance.GetLicenseContainers();
            Assert.IsNotNull(result);
            Assert.IsTrue(result.LicenseContainers.Count > 0);
            // Picks the first container whose Source is Cms; the assert below fails the test when
            // the target reports none.
            var cmContainer = result.LicenseContainers.FirstOrDefault(item => item.Source == Data.LicenseContainerSource.Cms);
            Assert.IsNotNull(cmContainer);

            var stopwatch = new Stopwatch();
            stopwatch.Start();
            // Requests the context file buffer from the chosen container for the single number in
            // the array.
            var fileResult = Programming.Instance.GetContextFileBufferFromContainer(cmContainer, new uint[] { 101652 });
            stopwatch.Stop();

            Assert.IsNotNull(fileResult);
            Assert.IsNotNull(fileResult.ContextFileBuffer);
        }
    }
}
