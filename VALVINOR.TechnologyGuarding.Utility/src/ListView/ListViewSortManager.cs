using System;
using VALVINOR.Core.Extensions.Forms;

namespace VALVINOR.TechnologyGuarding.Utility.ListView
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Keeps one sorter per column, indexed by position, and re-sorts items (and optionally groups)
    /// on a header click or a Sort call.
    /// </summary>
    public class ListViewSortManager : IDisposable
    {
        #region Fields

        private readonly List<ListViewItemSorter> _comparers;
        private ListView _listView;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewSortManager"/> class.
        /// </summary>
        /// <param name="listView">The Listview control to sort.</param>
        public ListViewSortManager(ListView listView)
        {
            // -1 means no column is sorted yet, so the first Sort(column) always starts ascending.
            Column = -1;
            // -1 keeps SortGroups from doing anything until a valid column index is set.
            GroupAccordingToColumnIndex = -1;
            SortOrder = SortOrder.None;
            GroupComparer = null;
            _comparers = new List<ListViewItemSorter>();
            _listView = listView;
            // Subscribed here, so header clicks sort from construction on.
            _listView.ColumnClick += ListView_ColumnClick;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the index of currently sorted column.
        /// </summary>
        public int Column { get; private set; }

        /// <summary>
        /// Gets or sets the column index to group according to.
        /// </summary>
        public int GroupAccordingToColumnIndex { get; set; }

        /// <summary>
        /// Gets or sets a comparer to sort listview groups (if any).
        /// </summary>
        public ListViewGroupSorter GroupComparer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether sorting is enabled.
        /// </summary>
        public bool SortEnabled
        {
            get
            {
                // Counts as enabled whenever the list view has any item sorter, no matter who set
                // it.
                return _listView.ListViewItemSorter != null;
            }

            set
            {
                if (value)
                {
                    if (!SortEnabled)
                    {
                        // subscribe to column clicking
                        _listView.ColumnClick -= ListView_ColumnClick;
                        _listView.ColumnClick += ListView_ColumnClick;

                        if (Column >= 0)
                        {
                            // set sorter state (desc/asc)
                            ListViewItemSorter sorter = _comparers[Column];
                            sorter.Column = Column;
                            // The sorter is configured before it is assigned, because assigning
                            // ListViewItemSorter makes the list view sort at once.
                            sorter.Ascending = SortOrder == SortOrder.Ascending;

                            // apply sorter
                            _listView.ListViewItemSorter = sorter;
                        }
                    }
                }
                else
                {
                    if (SortEnabled)
                    {
                        // unsubscribe from column clicking
                        _listView.ColumnClick -= ListView_ColumnClick;

                        // remove sorter
                        _listView.ListViewItemSorter = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the current sortorder.
        /// </summary>
        public SortOrder SortOrder { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds a column sorter to manager. Order of sorter determines column index.
        /// </summary>
        /// <param name="columnSorter">The sorter to add.</param>
        public void AddColumnSorter(ListViewItemSorter columnSorter)
        {
            // Sorters are indexed by insertion order, so they must be added in column order.
            _comparers.Add(columnSorter);
        }

        /// <summary>
        /// Changes the column sorter used for given column.
        /// </summary>
        /// <param name="column">The column index.</param>
        /// <param name="columnSorter">The sorter to add.</param>
        public void ChangeColumnSorter(int column, ListViewItemSorter columnSorter)
        {
            // column must be an existing index; the list indexer throws otherwise.
            _comparers[column] = columnSorter;
        }

        public void Dispose()
        {
            _comparers.Clear();
            _listView = null;
        }

        /// <summary>
        /// Gets the column sorter for given column
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns>An instance of <see cref="ListViewItemSorter"/> or derived class.</returns>
        public ListViewItemSorter GetColumnSorter(int column)
        {
            // Same range rule as ChangeColumnSorter. Sort pads missing columns with text sorters.
            return _comparers[column];
        }

        /// <summary>
        /// Sorts the listview using the given column and default order.
        /// </summary>
        /// <param name="column">The column index to use.</param>
        public void Sort(int column)
        {
            // default order is ascending
            SortOrder order = SortOrder.Ascending;

            // if already sorted on same column, change sortorder
            if (column == Column)
            {
                // Clicking the sorted column again toggles the order. A current order of None
                // toggles to Ascending.
                order = SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }

            Sort(column, order);
        }

        /// <summary>
        /// Sorts the listview using the given column and order.
        /// </summary>
        /// <param name="column">The column index to use.</param>
        /// <param name="order">The sortorder.</param>
        public void Sort(int column, SortOrder order)
        {
            // column must also be below the number of sorters after padding, or the lookup below
            // throws.
            if (column < 0) throw new IndexOutOfRangeException();

            // if we don't have a listview we couldn't do this...
            if (_listView == null) return;

            // make sure every column has a sorter, default is text sorting
            if (_listView.Columns.Count > _comparers.Count)
            {
                // Pads with text sorters so every column has one. Sorters already added keep their
                // positions. For example, 5 columns and 2 sorters give columns 2 to 4 a
                // ListViewTextSort.
                while (_listView.Columns.Count > _comparers.Count)
                {
                    _comparers.Add(new ListViewTextSort());
                }
            }

            // Stored before SortGroups, which reads Column and SortOrder.
            Column = column;
            SortOrder = order;

            Cursor.Current = Cursors.WaitCursor;

            // first sort our groups
            SortGroups();

            // Repainting is suspended while the sorter changes. The EndUpdate below must always
            // follow.
            _listView.InvokeThreadSafe(l => l.BeginUpdate());

            if (order != SortOrder.None)
            {
                // Configured before assignment, because assigning the sorter starts the sort.
                ListViewItemSorter comparer = _comparers[Column];
                comparer.Column = Column;
                comparer.Ascending = SortOrder == SortOrder.Ascending;

                // Clearing first forces a re-sort. Assigning the same sorter instance again would
                // not sort.
                _listView.InvokeThreadSafe(l => l.ListViewItemSorter = null);
                _listView.InvokeThreadSafe(l => l.ListViewItemSorter = comparer);
            }
            else
            {
                // None removes the sorter and leaves the items in their current order.
                _listView.InvokeThreadSafe(l => l.ListViewItemSorter = null);
            }

            _listView.InvokeThreadSafe(l => l.EndUpdate());
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Handles the ColumnClick event of the ListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ColumnClickEventArgs"/> instance containing the event data.</param>
        private void ListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Same column toggles the order; a different column sorts ascending.
            Sort(e.Column);
        }

        /// <summary>
        /// Sorts the groups using the group comparer
        /// </summary>
        private void SortGroups()
        {
            // we can't sort less than two groups...
            if (_listView.Groups.Count < 2) return;

            // we always need a group comparer...
            if (GroupComparer == null) return;

            // group index must not be less than zero and greater than number of columns - 1
            if (GroupAccordingToColumnIndex < 0 ||
                GroupAccordingToColumnIndex > _listView.Columns.Count - 1)
            {
                // An index outside 0 to Columns.Count - 1 leaves the groups in their current
                // order.
                return;
            }

            // support grouping by specific column selected for grouping
            if (GroupAccordingToColumnIndex != Column) return;

            // a hashtable with item as key and group header as value, so we keep track
            // of our item to group mapping
            var hashtable = new Hashtable();

            // we need to memorize the group header of each item
            foreach (ListViewItem item in _listView.Items)
            {
                // Each item's header is recorded first, so items are later matched to groups by
                // header text, not by reference.
                if (item.Group == null) continue;
                hashtable[item] = item.Group.Header;
            }

            // recreate groups as per sorted column
            foreach (ListViewItem item in _listView.Items)
            {
                if (item.Group == null) continue;

                // Index of the group whose header matches. With duplicate headers, the last match
                // wins.
                int tag = -1;

                for (int i = 0; i < _listView.Groups.Count; i++)
                {
                    if (_listView.Groups[i].Header.CompareTo(hashtable[item]) == 0)
                    {
                        tag = i;
                    }
                }

                // No group has this header, so a new group is created and appended.
                if (tag < 0)
                {
                    var lvg = new ListViewGroup((string)hashtable[item]);
                    _listView.Groups.Add(lvg);

                    tag = _listView.Groups.IndexOf(lvg);
                }

                item.Group = _listView.Groups[tag];
            }

            // clone groups to temporary list
            var grouplist = new List<ListViewGroup>(_listView.Groups.Count);

            // A copy is needed because Groups is cleared below.
            foreach (ListViewGroup group in _listView.Groups)
            {
                grouplist.Add(group);
            }

            // sort groups
            GroupComparer.Ascending = SortOrder == SortOrder.Ascending;
            // Group order follows the same direction as the items.
            grouplist.Sort(GroupComparer);

            // update reordered groups
            _listView.Groups.Clear();
            foreach (ListViewGroup var in grouplist)
            {
                _listView.Groups.Add(var);
            }
        }
        #endregion Methods
    }
}
