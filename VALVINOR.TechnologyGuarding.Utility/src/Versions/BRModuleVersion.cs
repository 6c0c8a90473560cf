namespace VALVINOR.TechnologyGuarding.Utility.Versions
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A module version "major.minor.revision", e.g. "1.02.3"; an optional leading "V" is allowed. Empty when
    /// the text is not such a version.
    /// </summary>
    public sealed class BRModuleVersion : IComparable<BRModuleVersion>
    {
        public static readonly BRModuleVersion Empty = new BRModuleVersion(-1, -1, -1);

        private static readonly Regex Pattern = new Regex(@"^\s*[Vv]?(\d+)\.(\d+)\.(\d+)\s*$");

        private BRModuleVersion(int major, int minor, int revision)
        {
            Major = major;
            Minor = minor;
            Revision = revision;
        }

        public BRModuleVersion(string version)
            : this(-1, -1, -1)
        {
            Match match = Pattern.Match(version ?? "");
            if (!match.Success)
                return;
            Major = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            Minor = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            Revision = int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
        }

        public int Major { get; private set; }

        public int Minor { get; private set; }

        public int Revision { get; private set; }

        public int CompareTo(BRModuleVersion other)
        {
            if (ReferenceEquals(other, null)) return 1;
            int result = Major.CompareTo(other.Major);
            if (result == 0) result = Minor.CompareTo(other.Minor);
            return result == 0 ? Revision.CompareTo(other.Revision) : result;
        }

        public override bool Equals(object obj)
        {
            return obj is BRModuleVersion && CompareTo((BRModuleVersion)obj) == 0;
        }

        public override int GetHashCode()
        {
            return (Major * 397 ^ Minor) * 397 ^ Revision;
        }

        public static bool operator ==(BRModuleVersion left, BRModuleVersion right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(BRModuleVersion left, BRModuleVersion right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}.{2}", Major, Minor, Revision);
        }
    }
}
