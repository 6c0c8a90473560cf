namespace VALVINOR.TechnologyGuarding.Utility.Versions
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A runtime version: an optional letter, then major.minor, an optional release and build, e.g. "A4.08",
    /// "2.85.1" or "V3.00.2.5". Empty when the text is not such a version.
    /// </summary>
    public sealed class ARVersion : IComparable<ARVersion>
    {
        public static readonly ARVersion Empty = new ARVersion(-1, -1, -1, -1);

        private static readonly Regex Pattern = new Regex(@"^\s*[A-Za-z]?(\d+)\.(\d+)(?:\.(\d+))?(?:\.(\d+))?\s*$");

        private ARVersion(int major, int minor, int release, int build)
        {
            Major = major;
            Minor = minor;
            Release = release;
            Build = build;
        }

        public ARVersion(string version)
            : this(-1, -1, -1, -1)
        {
            Match match = Pattern.Match(version ?? "");
            if (!match.Success)
                return;
            Major = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            Minor = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            Release = match.Groups[3].Success ? int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
            Build = match.Groups[4].Success ? int.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture) : 0;
        }

        public int Major { get; private set; }

        public int Minor { get; private set; }

        public int Release { get; private set; }

        public int Build { get; private set; }

        public int CompareTo(ARVersion other)
        {
            if (ReferenceEquals(other, null)) return 1;
            int result = Major.CompareTo(other.Major);
            if (result == 0) result = Minor.CompareTo(other.Minor);
            if (result == 0) result = Release.CompareTo(other.Release);
            return result == 0 ? Build.CompareTo(other.Build) : result;
        }

        public override bool Equals(object obj)
        {
            return obj is ARVersion && CompareTo((ARVersion)obj) == 0;
        }

        public override int GetHashCode()
        {
            return ((Major * 397 ^ Minor) * 397 ^ Release) * 397 ^ Build;
        }

        public static bool operator ==(ARVersion left, ARVersion right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(ARVersion left, ARVersion right)
        {
            return !(left == right);
        }

        public static bool operator <(ARVersion left, ARVersion right)
        {
            return left.CompareTo(right) < 0;
        }

        public static bool operator >(ARVersion left, ARVersion right)
        {
            return left.CompareTo(right) > 0;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}.{2}", Major, Minor, Release);
        }
    }
}
