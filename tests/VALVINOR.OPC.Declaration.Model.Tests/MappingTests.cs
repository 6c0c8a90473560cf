using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.OPC.Declaration.Model.Mapping;
using VALVINOR.OPC.Declaration.Model.Parser.Dom.Mapping;
using VALVINOR.OPC.Declaration.Model.Parser.Dom.Tags;
using VALVINOR.OPC.Declaration.Model.Tags;

namespace VALVINOR.OPC.Declaration.Model.Tests
{
    [TestClass]
    public class MappingTests
    {
        [TestMethod]
        public void MappingFileSavedIsLoadedBackWithItsTags()
        {
            var tags = new[] { "Line7.Motor.Speed", "Line7.Motor.Counts", "Tank.Level" }
                .Select(name => new OpcTagObject { Name = name, Scope = "Plant/Area1", Pvi = new PviProcessObject { Name = "@/Pvi/Cpu1/Task1/" + name } })
                .ToList();
            string file = Path.Combine(Path.GetTempPath(), "mapping-tests.xml");
            Assert.IsTrue(OpcTagObjectDomParser.SaveToXmlFile(tags, null, null, file));

            var loaded = OpcTagObjectDomParser.LoadAllOpcTagObjectsFromXmlFile(file);
            CollectionAssert.AreEqual(tags.Select(tag => tag.Name).ToList(), loaded.Select(tag => tag.Name).ToList());
            CollectionAssert.AreEqual(tags.Select(tag => tag.Pvi.Name).ToList(), loaded.Select(tag => tag.Pvi.Name).ToList());
            Assert.IsTrue(loaded.All(tag => tag.Scope == "Plant.Area1"), "a scope's slashes are stored as dots");
        }

        [TestMethod]
        public void VectorFormatIsLoadedBackWithItsBounds()
        {
            var document = new XmlDocument();
            XmlElement tag = document.CreateElement("Tag");
            new OpcTagFormatDataDomParser(new OpcTagFormatData { IsVector = true, ElementCount = 5, LowerBound = 3, UpperBound = 7 }).AddTagFormatData(document, tag, false);

            var loaded = new OpcTagFormatData();
            new OpcTagFormatDataDomParser(loaded).FillValues(tag.FirstChild);
            Assert.AreEqual(5, loaded.ElementCount);
            Assert.AreEqual(3, loaded.LowerBound);
            Assert.AreEqual(7, loaded.UpperBound);
        }

        [TestMethod]
        public void PvIsLoadedBackWithItsTypeVectorAndBit()
        {
            foreach (var pv in new[] { new PvObject { DataType = PvObject.PvDataTypes.vt_u16, BitNumber = "3" }, new PvObject { DataType = PvObject.PvDataTypes.vt_f64, IsVector = true } })
            {
                var document = new XmlDocument();
                XmlElement tag = document.CreateElement("Tag");
                new PvObjectDomParser(pv).AddPvData(document, tag, false);

                var loaded = new PvObject();
                new PvObjectDomParser(loaded).FillValues(tag.FirstChild);
                Assert.AreEqual(pv.DataType, loaded.DataType);
                Assert.AreEqual(pv.IsVector, loaded.IsVector);
                Assert.AreEqual(pv.BitNumber, loaded.BitNumber);
            }
        }
    }
}
