/*
 * Stores the four range bounds as strings and renders them as an FS= text: the low pair, then the
 * high pair, with the IR value before the EU value in each pair.
 */
using System;
using System.Linq;

namespace VALVINOR.OPC.Converter
{
	struct Conversion
	{
		public string LowEU, HighEU, LowIR, HighIR;

		public Conversion(string lowEU, string highEU, string lowIR, string highIR)
		{
			this.LowEU = lowEU;
			this.HighEU = highEU;
			this.LowIR = lowIR;
			this.HighIR = highIR;
		}

		public string ToString(bool useFloat)
		{
			if (useFloat)
			{
				var result = "FS=" + this.LowIR;
				// Each test checks the value just appended, so ".0" lands right after it, e.g.
				// LowIR "4" and LowEU "0.5" give "FS=4.0,0.5;".
				result += !this.LowIR.Contains(".") ? ".0," + this.LowEU : "," + this.LowEU;
				result += !this.LowEU.Contains(".") ? ".0;" + this.HighIR : ";" + this.HighIR;
				result += !this.HighIR.Contains(".") ? ".0," + this.HighEU : "," + this.HighEU;
				result += !this.HighEU.Contains(".") ? ".0" : "";
				return result;
			}
			else
				return "FS=" + this.LowIR + "," + this.LowEU + ";" + this.HighIR + "," + this.HighEU;
		}
	}
}
