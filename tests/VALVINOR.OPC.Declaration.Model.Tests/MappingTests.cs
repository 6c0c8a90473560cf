using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.OPC.Declaration.Model.Mapping;
using VALVINOR.OPC.Declaration.Model.Parser.Dom.Mapping;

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
    }
}
