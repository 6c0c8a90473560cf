using System;

namespace VALVINOR.TechnologyGuarding.Utility.ListView
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    /// <summary>
    /// The default generic item sorter for a listview
    /// </summary>
    public abstract class ListViewItemSorter : IComparer
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemSorter"/> class.
        /// </summary>
        protected ListViewItemSorter()
            : this(0, true, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemSorter"/> class.
        /// </summary>
        /// <param name="sortColumn">The index of the column to sort.</param>
        /// <param name="ascending">Ascending sorting order.</param>
        protected ListViewItemSorter(int sortColumn, bool ascending)
            : this(sortColumn, ascending, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemSorter"/> class (for derived classes).
        /// </summary>
        /// <param name="sortColumn">The index of the column to sort.</param>
        /// <param name="ascending">Ascending sorting order.</param>
        /// <param name="caseSensitiv">Case sensitive sorting order. This will be passed to the sort delegates.</param>
        protected ListViewItemSorter(int sortColumn, bool ascending, bool caseSensitiv)
        {
            Column = sortColumn;
            Ascending = ascending;
            CaseSensitiv = caseSensitiv;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the value whether sorting is ascending or descending.
        /// </summary>
        public bool Ascending { get; set; }

        /// <summary>
        /// Gets or sets the value whether sorting is case sensitive or not.
        /// </summary>
        public bool CaseSensitiv { get; set; }

        /// <summary>
        /// Gets or sets the column to sort items using this comparer.
        /// </summary>
        public int Column { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Compares two listviewitems and returns a value indicating whether one is less than, equal to, or greater than another.
        /// </summary>
        /// <param name="lhs">The first object to compare.</param>
        /// <param name="rhs">The second object to compare.</param>
        /// <returns>Negative if 'x' is less than 'y', 0 if they are equal, or positive if it is greater.</returns>
        public virtual int Compare(object lhs, object rhs)
        {
            // Anything that is not a ListViewItem compares as equal instead of throwing.
            var left = lhs as ListViewItem;
            var right = rhs as ListViewItem;
            if (left == null || right == null)
            {
                return 0;
            }

            ListViewItem.ListViewSubItemCollection lsic = left.SubItems;
            ListViewItem.ListViewSubItemCollection rsic = right.SubItems;

            // A row with fewer sub-items than Column counts as an empty cell. For example, Column
            // 3 on a row with only 2 sub-items gives "".
            string leftText = lsic.Count > Column ? lsic[Column].Text : string.Empty;
            string rightText = rsic.Count > Column ? rsic[Column].Text : string.Empty;

            int returnValue;
            // Empty cells never reach OnCompare, so a derived parser (dates, numbers) never sees
            // an empty string. An empty cell sorts before any non-empty text.
            if (leftText.Length == 0 || rightText.Length == 0)
            {
                // assume that empty cells are no dates/numbers
                returnValue = leftText.CompareTo(rightText);
            }
            else
            {
                returnValue = OnCompare(leftText, rightText);
            }

            // Direction is applied after OnCompare, so overrides must always return ascending
            // order.
            if (!Ascending)
            {
                returnValue = -returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Override this to implement your own sorting
        /// </summary>
        /// <param name="lhs">The first object to compare.</param>
        /// <param name="rhs">The second object to compare.</param>
        /// <returns>Negative if 'x' is less than 'y', 0 if they are equal, or positive if it is greater.</returns>
        public virtual int OnCompare(string lhs, string rhs)
        {
            // Default text comparison. Derived sorters override this for other value types.
            return string.Compare(lhs, rhs, !CaseSensitiv);
        }

        #endregion Methods
    }
}
