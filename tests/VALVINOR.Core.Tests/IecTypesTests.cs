using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.Core.Iec;

namespace VALVINOR.Core.Tests
{
    [TestClass]
    public class IecTypesTests
    {
        [TestMethod]
        public void TypedLiteralsParseAndFormat()
        {
            var i = new INT("INT#16#7FFF");
            Assert.AreEqual((short)32767, i.Value);
            Assert.AreEqual("INT#32767", i.ToString());
            Assert.AreEqual("16#FFFF", new INT(-1).ToIecHexadecimalString(false, false));
            Assert.AreEqual("2#0000_0000_0000_0101", new INT("5").ToIecBinaryString(false, true));
            Assert.AreEqual((short)-32768, new INT("-32768").Value);
            Assert.AreEqual((short)1000, new INT("1_000").Value);
            Assert.AreEqual(new TimeSpan(1, 2, 0), new TIME("T#1h2m").Value);
            Assert.AreEqual(new TimeSpan(0, 0, 0, 1, 500), new TIME("TIME#1.5s").Value);
            Assert.AreEqual(-TimeSpan.FromMilliseconds(250), new TIME("T#-250ms").Value);
            Assert.AreEqual(new DateTime(2024, 1, 31), new DATE("D#2024-01-31").Value);
            Assert.AreEqual(new TimeSpan(13, 45, 30), new TIME_OF_DAY("TOD#13:45:30").Value);
            Assert.AreEqual(new DateTime(2024, 1, 31, 13, 45, 0), new DATE_AND_TIME("DT#2024-01-31-13:45").Value);
            Assert.IsTrue(new BOOL("TRUE").Value);
            Assert.IsFalse(new BOOL("BOOL#0").Value);
            Assert.AreEqual(1500f, new REAL("1.5E3").Value);
            Assert.AreEqual(4, new STRING("'a$Nb$27'").GetStringLength());
        }

        [TestMethod]
        public void RangesAndOutOfRangeValues()
        {
            string min, max;
            Types.GetElementaryDataTypeRanges("INT", out min, out max);
            Assert.AreEqual("-32768", min);
            Assert.AreEqual("32767", max);
            Types.GetElementaryDataTypeRanges(IecTypeCode.USINT, out min, out max);
            Assert.AreEqual("0..255", min + ".." + max);

            bool inRange;
            IIecFormattable parsed;
            Assert.IsTrue(Types.TryParse("INT", "32767", out inRange, out parsed));
            Assert.IsTrue(inRange);
            Assert.IsTrue(Types.TryParse("INT", "32768", out inRange, out parsed), "an overflow still parses");
            Assert.IsFalse(inRange);
            Assert.IsTrue(Types.TryParse("SINT", "5", "0", "10", out inRange, out parsed));
            Assert.IsTrue(inRange);
            Assert.IsTrue(Types.TryParse("SINT", "11", "0", "10", out inRange, out parsed));
            Assert.IsFalse(inRange);
            Assert.IsFalse(Types.TryParse("DATE", "D#1969-12-31", out inRange, out parsed) && inRange);
            Assert.IsTrue(Types.TryParse("TIME", "T#24d20h31m23s647ms", out inRange, out parsed) && inRange);
            Assert.IsFalse(Types.TryParse("TIME", "T#24d20h31m23s648ms", out inRange, out parsed) && inRange);
            Assert.IsFalse(INT.TryParse("65536"));
        }

        [TestMethod]
        public void BadLiteralsAreRejected()
        {
            bool inRange;
            IIecFormattable parsed;
            Assert.IsFalse(Types.TryParse("INT", "12x", out inRange, out parsed));
            Assert.IsFalse(Types.TryParse("INT", "DINT#5", out inRange, out parsed));
            Assert.IsFalse(Types.TryParse("INT", "1.5", out inRange, out parsed));
            Assert.IsFalse(Types.TryParse("NOTYPE", "1", out inRange, out parsed));
            Assert.ThrowsException<FormatException>(() => new INT("16#XYZ"));
            Assert.ThrowsException<OverflowException>(() => new BOOL("-1"));
            Assert.IsFalse(STRING.TryParse("STRING#x"));
        }

        [TestMethod]
        public void FamiliesAndDeclarations()
        {
            Assert.IsTrue(Types.IsAnyInt("INT"));
            Assert.IsFalse(Types.IsAnyInt("REAL"));
            Assert.IsTrue(Types.IsAnyNum(IecTypeCode.LREAL));
            Assert.IsTrue(Types.IsAnyMagnitude("TIME"));
            Assert.IsTrue(Types.IsAnyBit("WORD"));
            Assert.IsTrue(Types.IsAnyString("WSTRING"));
            Assert.IsTrue(Types.IsAnyDate(IecTypeCode.DT));
            Assert.IsFalse(Types.CanConvertToIecHexadecimalString("STRING"));

            Assert.IsTrue(Types.IsValidTypeDefinition("ARRAY [1..10] OF INT (0..100)", true));
            Assert.IsFalse(Types.IsValidTypeDefinition("ARRAY [1..10 OF INT", true));
            Assert.AreEqual(6ul, Types.GetArrayElementCountOf("INT[1..3, 0..1]", false));
            Assert.AreEqual(80, Types.GetStringLengthOf("STRING[80]", true));
            Assert.AreEqual("ARRAY [1..3, 0..1] OF INT", Types.ConvertToIec("INT[1..3, 0..1]"));
            bool hasRange;
            var range = Types.GetDataTypeRangesOf("INT (0..100)", true, out hasRange);
            Assert.IsTrue(hasRange);
            Assert.AreEqual(100d, range.UpperBound);

            var instance = (INT)IecDataType.Instance.GetInstance("INT", "INT#7").Unwrap();
            Assert.AreEqual((short)7, instance.Value);
            Assert.AreEqual(typeof(TimeSpan), IecDataType.Instance.GetGenericTypeDefinition(IecTypeCode.TOD));
        }
    }
}
