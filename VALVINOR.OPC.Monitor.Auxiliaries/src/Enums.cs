using System;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	/// <summary>
	/// The monitor's enumerations and their display texts.
	/// </summary>
	public static class Enums
	{
		/// <summary>Display format of numeric values.</summary>
		public enum NumericFormat { Decimal, Hexadecimal, Octal, Binary, String }

		/// <summary>Display format of boolean values: TRUE/FALSE, 1/0 or a string.</summary>
		public enum BooleanFormat { Binary, Decimal, String }

		/// <summary>When a folder's items are refreshed.</summary>
		public enum FolderRefreshMode { ActiveWhenExpanded, AlwaysActive, AlwaysIdle }

		/// <summary>Log levels; each indexes a flag in Options.</summary>
		public enum LogLevel { Error, Info, Debug, Data }

		/// <summary>State of an item or folder.</summary>
		public enum ElementStatus { Off, On, Error }

		/// <summary>State of an alarm: its condition's active and acknowledged bits, or a plain event.</summary>
		public enum AlarmState { Event, Inactive, Active, Reset, Acked }

		/// <summary>Default answer to whether an operation also applies to sub-folders.</summary>
		public enum DefaultYesNo { Ask, Yes, No }

		/// <summary>
		/// Returns the display text of an enumeration value (resource "Type_Member"), or its name when there is none.
		/// </summary>
		public static string GetLanguageText(object value)
		{
			if (value == null)
				return "";
			string text = Properties.Resources.ResourceManager.GetString(value.GetType().Name + "_" + value, Properties.Resources.Culture);
			return text ?? value.ToString();
		}
	}
}
