namespace VALVINOR.TechnologyGuarding.Utility.ListView
{
    using System.Windows.Forms;

    /// <summary>
    /// Lexicographic sort for a listview item
    /// </summary>
    public class ListViewTextSort : ListViewItemSorter
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewTextSort"/> class.
        /// </summary>
        public ListViewTextSort()
            : this(0, true, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewTextSort"/> class.
        /// </summary>
        /// <param name="sortColumn">The index of the column to sort.</param>
        /// <param name="ascending">Ascending sorting order.</param>
        public ListViewTextSort(int sortColumn, bool ascending)
            : this(sortColumn, ascending, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewTextSort"/> class.
        /// </summary>
        /// <param name="sortColumn">The index of the column to sort.</param>
        /// <param name="ascending">Ascending sorting order.</param>
        /// <param name="caseSensitiv">Case sensitive sorting.</param>
        public ListViewTextSort(int sortColumn, bool ascending, bool caseSensitiv)
        {
            // The base default constructor has already set column 0, ascending, case-sensitive.
            // These lines overwrite those values with the arguments.
            Column = sortColumn;
            Ascending = ascending;
            CaseSensitiv = caseSensitiv;
        }

        #endregion Constructors
	}
}
