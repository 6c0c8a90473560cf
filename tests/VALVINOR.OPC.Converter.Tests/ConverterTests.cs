using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace VALVINOR.OPC.Converter.Tests
{
    [TestClass]
    public class ConverterTests
    {
        private const string Paths = @"Pvi,Pvi\L,Pvi\L\D,Pvi\L\D\S,Pvi\L\D\S\C,Pvi\L\D\S\C\T";

        /// <summary>
        /// Runs the converter's own entry point on a CSV file; returns what it printed and the .opcs it wrote.
        /// </summary>
        private static string Convert(string csvFile, string mode, out XmlDocument opcs)
        {
            string target = Path.ChangeExtension(csvFile, mode + ".opcs");
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assembly.Load("VALVINOR.OPC.Converter").EntryPoint.Invoke(null, new object[] { new[] { csvFile, "-t", mode, "-o", target } });
            }
            finally
            {
                Console.SetOut(console);
            }
            opcs = new XmlDocument();
            opcs.Load(target);
            return output.ToString();
        }

        private static string ConvertLines(string mode, out XmlDocument opcs, params string[] lines)
        {
            string csvFile = Path.Combine(Path.GetTempPath(), "converter-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllLines(csvFile, lines);
            return Convert(csvFile, mode, out opcs);
        }

        /// <summary>
        /// A data item row: location, name, the connection paths, variable, type, length, then the flags.
        /// </summary>
        private static string Item(string name, string type, string length = "4", string isVector = "No", string alarm = ",,,No")
        {
            return @"""\\Address Space""," + name + ",,," + Paths + ",var," + "," + "," + type + "," + length + "," + isVector
                   + ",2,No,,No,,Yes,Yes,,No,100,,standard,No,,," + alarm;
        }

        [TestMethod]
        public void ExampleConvertsInBothModes()
        {
            string output = Convert(Path.GetFullPath("example.csv"), "WIN", out XmlDocument win);
            StringAssert.Contains(output, "Converting");
            Assert.AreEqual("4", win.DocumentElement.GetAttribute("NrOfTags"));
            Assert.AreEqual(4, win.SelectNodes("//OpcItems//Item/PVI").Count);
            Assert.AreEqual(0, win.SelectNodes("//PV").Count);
            Assert.AreEqual("@/Pvi/Line1/Device1/Station1/Cpu1/Task1/speed", win.SelectSingleNode("//Item[@Name='Speed']/PVI/@Name").Value);
            Assert.AreEqual("VT=i32 VN=1 VL=4 CD=speed AT=rw RF=100", win.SelectSingleNode("//Item[@Name='Speed']/PVI/@ObjectDescriptor").Value);
            CollectionAssert.AreEqual(
                new[] { "@/Pvi", "@/Pvi/Line1", "@/Pvi/Line1/Device1", "@/Pvi/Line1/Device1/Station1", "@/Pvi/Line1/Device1/Station1/Cpu1", "@/Pvi/Line1/Device1/Station1/Cpu1/Task1" },
                win.SelectNodes("//CommunicationPaths/Connection/@Name").Cast<XmlNode>().Select(n => n.Value).ToArray());
            Assert.AreEqual("SpeedLimit", win.SelectSingleNode("//LimitAlarms/Alarm/Base/@Name").Value);
            Assert.AreEqual("MotorFault", win.SelectSingleNode("//DigitalAlarms/Alarm/Base/@Name").Value);
            Assert.AreEqual("Limit", win.SelectSingleNode("//Item[@Name='Speed']/Alarm/@Type").Value);
            Assert.AreEqual("Digital", win.SelectSingleNode("//Item[@Name='Running']/Alarm/@Type").Value);

            Convert(Path.GetFullPath("example.csv"), "SG4", out XmlDocument sg4);
            Assert.AreEqual(0, sg4.SelectNodes("//PVI").Count);
            var pv = (XmlElement)sg4.SelectSingleNode("//Item[@Name='Level']/PV");
            Assert.AreEqual("level", pv.GetAttribute("Name"));
            Assert.AreEqual(@"Pvi\Line1\Device1\Station1\Cpu1\Task1", pv.GetAttribute("Task"));
            Assert.AreEqual("Plant.Tank.Level", sg4.SelectSingleNode("//Item[@Name='Level']/OPC/@Name").Value);
        }

        [TestMethod]
        public void DataTypesGiveTheirVtNames()
        {
            string[] types = { "BOOLEAN", "INT8", "INT16", "INT32", "UINT8", "UINT16", "UINT32", "FLOAT32", "FLOAT64", "STRING", "DATA", "STRUCT" };
            string[] vtNames = { "VT_BOOL", "VT_I1", "VT_I2", "VT_I4", "VT_UI1", "VT_UI2", "VT_UI4", "VT_R4", "VT_R8", "VT_BSTR", "VT_ARRAY | VT_UI1", "VT_ARRAY | VT_UI1" };
            string[] pviNames = { "boolean", "i8", "i16", "i32", "u8", "u16", "u32", "f32", "f64", "string", "data", "struct" };
            ConvertLines("WIN", out XmlDocument opcs, new[] { "#DataItems" }.Concat(types.Select(t => Item("T" + t, t))).ToArray());
            for (int i = 0; i < types.Length; i++)
            {
                var item = opcs.SelectSingleNode("//Item[@Name='T" + types[i] + "']");
                Assert.AreEqual(vtNames[i], item.SelectSingleNode("OPC/@Type").Value, types[i]);
                StringAssert.StartsWith(item.SelectSingleNode("PVI/@LinkDescriptor").Value, "VT=" + pviNames[i] + " ", types[i]);
            }
            // A string is a vector of its length; a vector of strings multiplies by its count.
            ConvertLines("WIN", out opcs, "#DataItems", Item("S", "STRING", "20"), Item("V", "STRING", "20", "Yes"));
            Assert.AreEqual("true", opcs.SelectSingleNode("//Item[@Name='S']/OPC/@IsVector").Value);
            Assert.AreEqual("20", opcs.SelectSingleNode("//Item[@Name='S']/OPC/@ElementCount").Value);
            Assert.AreEqual("40", opcs.SelectSingleNode("//Item[@Name='V']/OPC/@ElementCount").Value);
        }

        [TestMethod]
        public void RemoteConnectionGivesItsInitParametersApart()
        {
            ConvertLines("WIN", out XmlDocument opcs, "#PviConnections", @"""\\Communication Paths\Pvi"",Pvi,5000,Yes,LM=2,10.0.0.9,20000");
            Assert.AreEqual("LM=2 IP=10.0.0.9 PN=20000", opcs.SelectSingleNode("//@InitParam").Value);
            // A connection row without a name does not stop the rows after it.
            ConvertLines("WIN", out opcs, "#Lines", @"""\\Communication Paths\Pvi"",,,CD=""LnAnsl"",1", @"""\\Communication Paths\Pvi"",Line1,,CD=""LnAnsl"",1");
            Assert.IsNotNull(opcs.SelectSingleNode("//Connection[@Name='@/Pvi/Line1']"));
        }

        [TestMethod]
        public void DotsInItemNamesMakeNestedGroups()
        {
            ConvertLines("SG4", out XmlDocument opcs, "#DataItems", Item("A.B.X", "INT32"), Item("A.B.Y", "INT32"), Item("A.Z", "INT32"), Item("Top", "INT32"));
            var items = opcs.SelectSingleNode("//OpcItems");
            Assert.AreEqual(1, items.SelectNodes("Group[@Name='A']").Count);
            Assert.AreEqual(1, items.SelectNodes("Group[@Name='A']/Group[@Name='B']").Count);
            Assert.AreEqual(2, items.SelectNodes("Group[@Name='A']/Group[@Name='B']/Item").Count);
            Assert.IsNotNull(items.SelectSingleNode("Group[@Name='A']/Item[@Name='Z']"));
            Assert.IsNotNull(items.SelectSingleNode("Item[@Name='Top']"));
        }

        [TestMethod]
        public void AlarmRowsFillDefaultsAndDropInvalidDigitalAlarms()
        {
            string badDigital = @"""\\Alarm Definitions"",D2,Yes,500,On,Off,7,No,No,Ok";
            string output = ConvertLines("WIN", out XmlDocument opcs,
                "#LimitAlarmDefinitions",
                @"""\\Alarm Definitions"",L1,2,500,90,80,20,10,Yes,No,Yes,No,HH,,H,3,L,4,LL,5,Yes,,x,No,Yes,Back",
                "#DigitalAlarmDefinitions",
                @"""\\Alarm Definitions"",D1,Yes,500,""False (0)"",Off,7,No,No,Ok",
                badDigital);
            var hiHi = (XmlElement)opcs.SelectSingleNode("//LimitAlarms/Alarm/HiHi");
            Assert.AreEqual("90", hiHi.GetAttribute("Value"));
            Assert.AreEqual("0", hiHi.GetAttribute("Severity"));
            Assert.AreEqual("true", hiHi.GetAttribute("AcknowledgeRequired"));
            Assert.AreEqual("false", opcs.SelectSingleNode("//LimitAlarms/Alarm/Hi/@Enabled").Value);
            Assert.AreEqual("false", opcs.SelectSingleNode("//LimitAlarms/Alarm/Lo/@AcknowledgeRequired").Value);
            Assert.AreEqual("2", opcs.SelectSingleNode("//LimitAlarms/Alarm/Deadband/@Value").Value);
            Assert.AreEqual(1, opcs.SelectNodes("//DigitalAlarms/Alarm").Count);
            Assert.AreEqual("false", opcs.SelectSingleNode("//DigitalAlarms/Alarm/Digital/@Value").Value);
            StringAssert.Contains(output, "(Ln: 5 Col: " + (badDigital.IndexOf(",On,", StringComparison.Ordinal) + 1) + ") Error: wrong digital alarm value");
        }

        [TestMethod]
        public void BadRowIsReportedWithLineAndColumn()
        {
            string good = Item("Good", "INT32");
            string bad = Item("Bad", "INT32", "4", "Maybe");
            string output = ConvertLines("WIN", out XmlDocument opcs, "#DataItems", "LocationPath,Name", good, bad);
            int column = bad.IndexOf(",Maybe", StringComparison.Ordinal) + 1;
            StringAssert.Contains(output, "(Ln: 4 Col: " + column + ") Error: incorrect IsVector parameter");
            Assert.IsNotNull(opcs.SelectSingleNode("//Item[@Name='Good']/PVI"));
            Assert.IsNull(opcs.SelectSingleNode("//Item[@Name='Bad']/OPC/@IsVector"));
        }
    }
}
