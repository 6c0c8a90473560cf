using System.Collections.ObjectModel;

namespace MIVEZA.Files.Options
{
    /// <summary>
    /// What Directory.CheckName checks, and where it puts the invalid characters it finds.
    /// </summary>
    public class CheckNameOptions
    {
        public string Name { get; set; }

        public Category Category { get; set; }

        public Directory.CheckNameMode Mode { get; set; }

        /// <summary>
        /// -1: no length check.
        /// </summary>
        public int MaxLength { get; set; }

        public Collection<int> InvalidCharacterIndicies { get; set; }

        public Collection<char> InvalidCharacters { get; set; }
    }
}
