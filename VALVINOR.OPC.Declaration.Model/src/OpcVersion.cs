namespace VALVINOR.OPC.Declaration.Model
{
    using System;

    /// <summary>
    /// From this class, objects can be created for all version numbers developed in the past
    /// </summary>
    public class OpcVersion
    {
        /// <summary>
        /// the OPC version of 3.0.80 is the one and only currenty supported by Automation Studio and is now default.
        /// </summary>
        public static readonly OpcVersion OPC_ACTUAL_VERSION = new OpcVersion("3.0.80", 2009, 2, 4);

        private string versionNumber;
        private DateTime versionDate;

        /// <summary>
        /// the constructor, which takes the version number and the release date. The method Init is called.
        /// </summary>
        /// <param name="aVersionNumber"></param>
        /// <param name="aYear"></param>
        /// <param name="aMonth"></param>
        /// <param name="aDay"></param>
        public OpcVersion(string aVersionNumber, int aYear, int aMonth, int aDay)
        {
            Init(aVersionNumber, aYear, aMonth, aDay);
        }


        #region MainMethods
        /// <summary>
        /// sets all variables to their respective values.
        /// </summary>
        /// <param name="aVersionNumber"></param>
        /// <param name="aYear"></param>
        /// <param name="aMonth"></param>
        /// <param name="aDay"></param>
        private void Init(string aVersionNumber, int aYear, int aMonth, int aDay)
        {
            this.versionNumber = aVersionNumber;
            // Throws ArgumentOutOfRangeException for an impossible calendar date.
            this.versionDate = new DateTime(aYear, aMonth, aDay);
        }
        #endregion


        #region PublicProperties
        /// <summary>
        /// Returns the date of this version.
        /// </summary>
        public DateTime VersionDate
        {
            get
            {
                return this.versionDate;
            }
        }
        /// <summary>
        /// Returns the Year value of the release date of this version
        /// </summary>
        /// <returns></returns>
        public int GetYear()
        {
            return versionDate.Year;
        }
        /// <summary>
        /// Returns the Month value of the release date of this version
        /// </summary>
        /// <returns></returns>
        public int GetMonth()
        {
            return versionDate.Month;
        }
        /// <summary>
        /// Returns the Day value of the release date of this version
        /// </summary>
        /// <returns></returns>
        public int GetDay()
        {
            return versionDate.Day;
        }
        /// <summary>
        /// Returns the versionNumber for this version
        /// </summary>
        /// <returns></returns>
        public string GetVersionNumber()
        {
            return this.versionNumber;
        }
        /// <summary>
        /// Returns the date of the version in a string representation.
        /// </summary>
        /// <returns></returns>
        public string GetVersionAsShortString()
        {
            // The output follows the current culture's short date format.
            return versionDate.ToShortDateString();
        }

        /// <summary>
        /// Returns the VersionAsString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Versionnumber: " + this.versionNumber + " Date: " + this.versionDate.ToString();
        }
        #endregion

        #region IComparable

        public int CompareTo(object obj)
        {
            if (obj is OpcVersion)
            {
                OpcVersion opc = obj as OpcVersion;
                // Versions are ordered only by release date; the version number text is not
                // compared.
                return this.VersionDate.CompareTo(opc.VersionDate);
            }
            else if (obj == null)
            {
                // A null argument sorts before this version; any other non-version object gives
                // -1.
                return 1;
            }
            return -1;
        }

        #endregion
    }
}
