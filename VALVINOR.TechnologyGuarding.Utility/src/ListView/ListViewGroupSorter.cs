namespace VALVINOR.TechnologyGuarding.Utility.ListView
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Orders list view groups by header text. ListViewSortManager uses it to reorder groups.
    /// </summary>
    public class ListViewGroupSorter : IComparer<ListViewGroup>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewGroupSorter"/> class.
        /// </summary>
        public ListViewGroupSorter()
        {
            Ascending = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the value whether sorting is ascending or descending.
        /// </summary>
        public bool Ascending { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Compares to listviewgroups and returns a value indicating whether one is less than, equal to, or greater than another.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Negative if 'x' is less than 'y', 0 if they are equal, or positive if it is greater.</returns>
        public int Compare(ListViewGroup x, ListViewGroup y)
        {
            // Ordinal compare goes by character code, with no culture or case folding, so "B"
            // sorts before "a".
            int returnValue = string.CompareOrdinal(x.Header, y.Header);

            if (!Ascending)
            {
                // Negating only flips the sign, so equal headers still return 0.
                return -returnValue;
            }

            return returnValue;
        }

        #endregion Methods
    }
}
