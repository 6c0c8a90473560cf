/*
 * Unit tests for LicenseData, run by MSTest. Before each test, MyTestInitialize builds a shared
 * fixture instance with six set values, and MyTestCleanup clears it afterwards. The equality, hash
 * and ToString tests read that fixture, while the property tests build their own instances and
 * check that the values they set are returned. System.Linq is imported only for the Count() calls
 * in EnumerateLicensesTest.
 */
using System.Linq;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Extensions;
using MIVEZA.License.Core.HelpClasses;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.License.Core.Tests
{
    /// <summary>
    /// Diese Testklasse enthält alle LicenseDataTests.
    /// </summary>
    [TestClass()]
    public class LicenseDataTest
    {
        /// <summary>
        /// <see cref="LicenseData">Lizenzdaten</see> zum Testen.
        /// </summary>
        private LicenseData _licenseData;

        /// <summary>
        ///Ruft die Testkontextinformationen auf, die Informationen über
        ///und Funktionalität für den aktuellen Testlauf bereitstellen, oder legt diese fest.
        ///</summary>
        public TestContext TestContext { get; set; }

        /// <summary>
        /// Stellt Code bereit, der vor dem Ausführen der einzelnen Tests ausgeführt wird.
        /// </summary>
        [TestInitialize]
        public void MyTestInitialize()
        {
            // Several tests depend on these exact values. EqualsTest and EqualsTest2 repeat all
            // six of them, GetHashCodeTest expects a hash derived from them, and ToStringTest
            // expects text built from Description and Count. If you change a value here, update
            // those tests as well. Creating the FileInfo does not touch the disk, so the path does
            // not have to exist.
            _licenseData = new LicenseData
            {
                AxisCount = 1,
                ChannelCount = 7,
                Count = 3,
                Description = "TestLicense Description",
                FileInfo = new System.IO.FileInfo(@"E:\Temp\TestFile.lic"),
                FirmCode = 123
            };
        }

        /// <summary>
        /// Stellt Code bereit, der nach dem Ausführen der einzelnen Tests ausgeführt wird.
        /// </summary>
        [TestCleanup]
        public void MyTestCleanup()
        {
            // Clears the reference to the fixture so that a later test cannot reuse the instance
            // built for the previous one.
            _licenseData = null;
        }

        /// <summary>
        /// Ein Test für LicenseData-Konstruktor
        /// </summary>
        [TestMethod]
        public void LicenseDataConstructorTest()
        {
            // The assertion passes whenever the parameterless constructor returns without
            // throwing, because a new object is never equal to null.
            Assert.AreNotEqual(new LicenseData(), null);
        }

        /// <summary>
        /// Ein Test für EnumerateLicenses
        /// </summary>
        [TestMethod]
        public void EnumerateLicensesTest()
        {
            // A freshly constructed instance is used, so the expected enumeration result is what
            // an unconfigured LicenseData yields for the argument false.
            var instance = new LicenseData();
            System.Collections.Generic.IEnumerable<LicenseData> expected = new System.Collections.Generic.List<LicenseData>(); 
            var actual = instance.EnumerateLicenses(false);
            // Only the number of items is compared, through LINQ Count(), so the test expects
            // EnumerateLicenses(false) to yield no items at all.
            Assert.AreEqual(expected.Count(), actual.Count()); 
        }

        /// <summary>
        /// Ein Test für Category
        /// </summary>
        [TestMethod]
        public void CategoryTest()
        {
            var target = new LicenseData();
            string actual = target.Category;
            // The expected text is chosen by IsSoftwareLicense, so the test holds for either
            // branch. What it checks is that Category agrees with IsSoftwareLicense, not that a
            // default instance falls into one particular category.
            Assert.AreEqual(target.IsSoftwareLicense
                             ? Core.Properties.Resources.SoftwareLicenseCategoryText
                             : Core.Properties.Resources.LicenseCategoryText, actual);
        }

        /// <summary>
        ///Ein Test für Count
        ///</summary>
        [TestMethod]
        public void CountTest()
        {
            // This local variable shadows the _licenseData field, so the fixture from
            // MyTestInitialize is neither read nor changed here.
            var _licenseData = new LicenseData
            {
                Count = 3
            };
            int expected = 3;
            int actual;
            actual = _licenseData.Count;
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für IdentString
        ///</summary>
        [TestMethod]
        public void IdentStringTest()
        {
            LicenseData target = new LicenseData
            {
                Name = "MyFub"
            };
            // Only Name is set, so the test expects IdentString to return exactly that name, here
            // "MyFub".
            string expected = "MyFub";
            string actual;
            actual = target.IdentString;
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für Name
        ///</summary>
        [TestMethod]
        public void NameTest()
        {
            LicenseData target = new LicenseData
            {
                Name = "MyFub"
            };
            string expected = "MyFub";
            string actual;
            actual = target.Name;
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für OrderNumber
        ///</summary>
        [TestMethod]
        public void OrderNumberTest()
        {
            LicenseData target = new LicenseData
            {
                OrderNumber = "Order.123.Number"
            };
            string expected = "Order.123.Number";
            string actual;
            actual = target.OrderNumber;
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für ParentLicense
        ///</summary>
        [TestMethod]
        public void ParentLicenseTest()
        {
            LicenseData target = new LicenseData
            {
                ParentLicense = null
            };
            // Setting the property explicitly to null and reading it back checks that null is
            // stored and returned as it is.
            LicenseData expected = null;
            LicenseData actual;
            actual = target.ParentLicense;
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// Ein Test für Properties
        /// </summary>
        [TestMethod]
        public void PropertiesTest()
        {
            var instance = new LicenseData();
            System.Collections.Generic.SortedDictionary<string, object> expected = new System.Collections.Generic.SortedDictionary<string, object>();
            instance.Properties = expected;
            System.Collections.Generic.SortedDictionary<string, object> actual = instance.Properties;
            // SortedDictionary does not override Equals, so AreEqual compares references here. The
            // test therefore requires the getter to return the same dictionary object that was
            // assigned, not a copy.
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// Ein Test für SubLicenses
        /// </summary>
        [TestMethod]
        public void SubLicensesTest()
        {
            var instance = new LicenseData();
            System.Collections.Generic.List<LicenseData> expected = new System.Collections.Generic.List<LicenseData>();
            instance.SubLicenses = expected;
            System.Collections.Generic.List<LicenseData> actual = instance.SubLicenses;
            // As in PropertiesTest, List compares by reference, so the getter must hand back the
            // same list instance that the setter received.
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für Type
        ///</summary>
        [TestMethod]
        public void TypeTest()
        {
            LicenseData target = new LicenseData
            {
                Type = "Library"
            };
            string expected = "Library";
            string actual;
            actual = target.Type;
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für Version
        ///</summary>
        [TestMethod]
        public void VersionTest()
        {
            var target = new LicenseData();
            // The same target is reused for three round trips. Each assignment replaces the
            // previous FromVersion value before it is read back.
            Version expected = new Version("1.23.4");
            target.FromVersion = expected;
            Version actual;
            actual = target.FromVersion;
            Assert.AreEqual(expected, actual);
            // The test expects Version to accept a leading "V" and, in the next case, a two-part
            // form such as "V1.23". It checks only that FromVersion returns the object it was
            // given.
            expected = new Version("V1.23.4");
            target.FromVersion = expected;
            actual = target.FromVersion;
            Assert.AreEqual(expected, actual);
            expected = new Version("V1.23");
            target.FromVersion = expected;
            actual = target.FromVersion;
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für AxisCount
        ///</summary>
        [TestMethod]
        public void AxisCountTest()
        {
            var target = new LicenseData
            {
                AxisCount = 8
            };
            int expected = 8;
            int actual;
            actual = target.AxisCount;
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für ChannelCount
        ///</summary>
        [TestMethod]
        public void ChannelCountTest()
        {
            var target = new LicenseData
            {
                ChannelCount = 4
            };
            int expected = 4;
            int actual;
            actual = target.ChannelCount;
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für Equals
        ///</summary>
        [TestMethod]
        public void EqualsTest()
        {
            LicenseData target = _licenseData;
            // other is a separate object with the same six values as the fixture, so this
            // assertion passes only if Equals compares values rather than references.
            var other = new LicenseData
            {
                AxisCount = 1,
                ChannelCount = 7,
                Count = 3,
                Description = "TestLicense Description",
                FileInfo = new System.IO.FileInfo(@"E:\Temp\TestFile.lic"),
                FirmCode = 123
            };
            Assert.IsTrue(target.Equals(other));
        }

        /// <summary>
        ///Ein Test für Equals
        ///</summary>
        [TestMethod]
        public void EqualsTest2()
        {
            LicenseData other = _licenseData;
            var target = new LicenseData
            {
                AxisCount = 1,
                ChannelCount = 7,
                Count = 3,
                Description = "TestLicense Description",
                FileInfo = new System.IO.FileInfo(@"E:\Temp\TestFile.lic"),
                FirmCode = 123
            };
            // This is the two-argument Equals. The comparison is between its two arguments, the
            // fixture and a separately built instance with equal values; _licenseData only serves
            // as the object the method is called on.
            Assert.IsTrue(_licenseData.Equals(other, target));
        }

        /// <summary>
        /// Ein Test für Equals
        /// </summary>
        [TestMethod]
        public void NotEqualsTest()
        {
            LicenseData target = _licenseData;
            // The test expects every copy made by CreateCopy to compare equal to the fixture,
            // whatever the arguments: -1 with false, 4 with false, and 4 with true. So whatever
            // those arguments change must not take part in Equals.
            LicenseData other = _licenseData.CreateCopy(-1, false);
            Assert.IsTrue(target.Equals(other));
            other = _licenseData.CreateCopy(4, false);
            Assert.IsTrue(target.Equals(other));
            other = _licenseData.CreateCopy(4, true);
            Assert.IsTrue(target.Equals(other));
        }

        /// <summary>
        ///Ein Test für GetHashCode
        ///</summary>
        [TestMethod]
        public void GetHashCodeTest()
        {
            LicenseData target = _licenseData;
            // The expected hash is fixed for the fixture's values. Changing any initializer in
            // MyTestInitialize, or the way LicenseData computes its hash, can change this number.
            Assert.AreEqual(757602169, target.GetHashCode());
        }

        /// <summary>
        ///Ein Test für ToString
        ///</summary>
        [TestMethod]
        public void ToStringTest()
        {
            LicenseData target = _licenseData;
            // The expected text takes the form Description followed by Count in parentheses. With
            // Description "TestLicense Description" and Count 3, that gives "TestLicense
            // Description (3)".
            string expected = "TestLicense Description (3)";
            string actual;
            actual = target.ToString();
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        ///Ein Test für IsSoftwareLicense
        ///</summary>
        [TestMethod]
        public void IsSoftwareLicenseTest()
        {
            LicenseData target = new LicenseData();
            // Assigning the software-license firm code from Constants is what makes
            // IsSoftwareLicense true. The test also checks that FirmCode returns the same value
            // unchanged.
            uint expected = Constants.SoftwareLicenseFirmItemCode;
            target.FirmCode = expected;
            uint actual;
            actual = target.FirmCode;
            Assert.AreEqual(expected, actual);
            Assert.IsTrue(target.IsSoftwareLicense);
        }

        /// <summary>
        ///Ein Test für IsSoftwareLicense
        ///</summary>
        [TestMethod]
        public void IsNotSoftwareLicenseTest()
        {
            // A firm code of 1, which differs from the software-license code, is expected to make
            // IsSoftwareLicense false.
            LicenseData target = new LicenseData
            {
                FirmCode = 1
            };
            uint expected = 1;
            uint actual;
            actual = target.FirmCode;
            Assert.AreEqual(expected, actual);
            Assert.IsFalse(target.IsSoftwareLicense);
        }
    }
}
