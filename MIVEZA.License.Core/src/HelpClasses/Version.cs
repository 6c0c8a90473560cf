using System;
using System.Collections.Generic;

namespace MIVEZA.License.Core.HelpClasses
{
    /// <summary>
    /// A licence version "major.minor[.build[.revision]]"; versions compare by their parts in that order.
    /// </summary>
    public class Version : IComparable<Version>, IEqualityComparer<Version>, IEquatable<Version>
    {
        public static readonly Version Empty = new Version();

        /// <summary>The parts as one number for comparing, major first.</summary>
        private long _versionId
        {
            get { return ((((long)Major * 1000 + Minor) * 1000 + Build) * 1000) + Revision; }
        }

        public int Major { get; set; }

        public int Minor { get; set; }

        public int Build { get; set; }

        public int Revision { get; set; }

        /// <summary>The text that the version was read from.</summary>
        public string VersionIdent { get; set; }

        public Version()
        {
        }

        /// <summary>Reads a version such as "1.23.4" or "V1.23"; text that is no version gives 0.0.0.0.</summary>
        public Version(string versionString)
        {
            Version version;
            TryParse(versionString, out version);
            Major = version.Major;
            Minor = version.Minor;
            Build = version.Build;
            Revision = version.Revision;
            VersionIdent = versionString;
        }

        /// <summary>Reads a version of two to four numbers, with or without a leading V.</summary>
        public static bool TryParse(string versionString, out Version version)
        {
            version = Empty;
            System.Version parsed;
            if (string.IsNullOrEmpty(versionString) || !System.Version.TryParse(versionString.Trim().TrimStart('V', 'v'), out parsed))
                return false;
            version = new Version
            {
                Major = parsed.Major,
                Minor = parsed.Minor,
                Build = Math.Max(parsed.Build, 0),
                Revision = Math.Max(parsed.Revision, 0),
                VersionIdent = versionString
            };
            return true;
        }

        public int CompareTo(Version other)
        {
            return ReferenceEquals(other, null) ? 1 : _versionId.CompareTo(other._versionId);
        }

        public bool Equals(Version other)
        {
            return !ReferenceEquals(other, null) && _versionId == other._versionId;
        }

        public bool Equals(Version x, Version y)
        {
            return ReferenceEquals(x, null) ? ReferenceEquals(y, null) : x.Equals(y);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Version);
        }

        public int GetHashCode(Version obj)
        {
            return obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            return _versionId.GetHashCode();
        }

        public static bool operator ==(Version first, Version second) { return Empty.Equals(first, second); }

        public static bool operator !=(Version first, Version second) { return !(first == second); }

        public static bool operator <(Version first, Version second) { return first.CompareTo(second) < 0; }

        public static bool operator >(Version first, Version second) { return first.CompareTo(second) > 0; }

        public static bool operator <=(Version first, Version second) { return first.CompareTo(second) <= 0; }

        public static bool operator >=(Version first, Version second) { return first.CompareTo(second) >= 0; }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", Major, Minor, Build, Revision);
        }
    }
}
