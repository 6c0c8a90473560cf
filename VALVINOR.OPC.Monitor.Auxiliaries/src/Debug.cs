using System;
using System.Diagnostics;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	///<summary>
	///This class contains functions for debugging purposes
	///</summary>
	public class Debug
	{
		private static bool debugMode = false;

		///<summary>
		///Gets or sets whether the debug mode is on or off
		///</summary>
		public static bool DebugMode
		{
			get
			{
				return debugMode;
			}
			set
			{
				debugMode = value;
			}
		}

		///<summary>
		///Accepts a debug message; no output is produced
		///</summary>
		///<param name="Message">Debug message</summary>
		public static void Print(string Message)
		{
		}

		///<summary>
		///Gets the timestamp of the current day to use for debug output.
		///</summary>
		///<returns>A string with the format hh:mm:ss.xxx (where xxx is the number of milliseconds)</returns>
		public static string GetDebugTimeStamp()
		{
			// Only the time of day is used, so stamps from different days cannot be told apart.
			DateTime Today = DateTime.Now;
			// The pieces are zero-padded, for example 9:05:03 and 7 ms give "09:05:03.007".
			return Today.Hour.ToString("00") + ":" + 
				Today.Minute.ToString("00")   + ":" + 
				Today.Second.ToString("00")   + "." + 
				Today.Millisecond.ToString("000");
		}
	}
}
