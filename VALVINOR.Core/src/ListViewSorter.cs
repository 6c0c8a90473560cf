/*
 * Provides comparers for a Windows Forms ListView. The abstract ListViewItemSorter takes one
 * column's subitem text from two items and handles empty cells and direction itself. It leaves
 * non-empty texts to OnCompare, which subclasses override to read sizes, versions, dates or
 * numbers. ListViewSortManager keeps one such sorter per column, which defaults to
 * ListViewTextSort. It sorts on header clicks and flips direction on repeated clicks of the same
 * column. It installs the chosen sorter on the list view and can also reorder groups by header.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VALVINOR.Core.Extensions;
using VALVINOR.Core.Extensions.Forms;

namespace VALVINOR.Core
{
    public abstract class ListViewItemSorter : IComparer
    {
        protected ListViewItemSorter()
            : this(0, true)
        {
        }

        protected ListViewItemSorter(int sortColumn, bool ascending)
            : this(sortColumn, ascending, true)
        {
        }

        /// <summary>
        /// These constructors default to column 0, ascending and case-sensitive.
        /// </summary>
        protected ListViewItemSorter(int sortColumn, bool ascending, bool caseSensitiv)
        {
            Column = sortColumn;
            Ascending = ascending;
            CaseSensitiv = caseSensitiv;
        }

        public int Column { get; set; }

        public bool Ascending { get; set; }

        public bool CaseSensitiv { get; set; }

        /// <summary>
        /// Objects that are not ListViewItems compare equal, and a missing subitem counts as empty
        /// text. If either text is empty, the plain string comparison decides, so empty cells sort
        /// first and OnCompare only ever receives non-empty strings. The sign is negated for
        /// descending order.
        /// </summary>
        public virtual int Compare(object lhs, object rhs)
        {
            var lhsItem = lhs as ListViewItem;
            var rhsItem = rhs as ListViewItem;
            if ((lhsItem == null) || (rhsItem == null))
            {
                return 0;
            }

            var lhsSubItems = lhsItem.SubItems;
            var rhsSubItems = rhsItem.SubItems;

            var lhsText = lhsSubItems.Count > Column ? lhsSubItems[Column].Text : string.Empty;
            var rhsText = rhsSubItems.Count > Column ? rhsSubItems[Column].Text : string.Empty;

            int compareResult;
            if ((lhsText.Length == 0) || (rhsText.Length == 0))
            {
                compareResult = lhsText.CompareTo(rhsText);
            }
            else
            {
                compareResult = OnCompare(lhsText, rhsText);
            }

            if (!Ascending)
            {
                compareResult = -compareResult;
            }

            return compareResult;
        }

        public virtual int OnCompare(string lhs, string rhs)
        {
            // The third argument of string.Compare is ignoreCase.
            return (string.Compare(lhs, rhs, !CaseSensitiv));
        }
    }

    public class VersionComparer :  IComparer<string>
    {
        public int Compare(string lhs, string rhs)
        {
            return CompareVersions(lhs, rhs);
        }

        /// <summary>
        /// Null or empty sorts before any non-empty string, and two empties are equal. Both strings
        /// must parse as Version after normalizing; if either fails, the pair is reported equal.
        /// </summary>
        public static int CompareVersions(string lhs, string rhs)
        {
            if (string.IsNullOrEmpty(lhs))
            {
                if (!string.IsNullOrEmpty(rhs))
                {
                    return -1;
                }
                return 0;
            }
            if (string.IsNullOrEmpty(rhs))
            {
                return 1;
            }

            lhs = NormalizeVersionString(lhs);
            rhs = NormalizeVersionString(rhs);
            Version lhsversion, rhsversion;
            if (Version.TryParse(lhs, out lhsversion) && Version.TryParse(rhs, out rhsversion))
            {
                return lhsversion.CompareTo(rhsversion);
            }

            return 0;
        }

        /// <summary>
        /// A leading non-digit is moved to the end as an extra component, so "A1.2" becomes "1.2.1"
        /// and "B1.2" becomes "1.2.2". Versions with equal numbers then order by their letter. Text
        /// that starts with a digit is returned unchanged.
        /// </summary>
        public static string NormalizeVersionString(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return version;
            }

            var prefix = version[0];
            if (char.IsDigit(prefix))
            {
                return version;
            }

            return string.Format("{0}.{1}", version.Substring(1), CharToVersionInt(prefix));
        }

        /// <summary>
        /// The character code minus 64 maps 'A' to 1 and 'B' to 2. Lowercase 'a' gives 33.
        /// </summary>
        private static int CharToVersionInt(char character)
        {
            int chr = character;
            return (chr - 64);
        }
    }

    /// <summary>
    /// Orders groups by header using ordinal character-code comparison. ListViewSortManager sets
    /// Ascending from its sort order before each use.
    /// </summary>
    public class ListViewGroupSorter : IComparer<ListViewGroup>
    {
        public ListViewGroupSorter()
        {
            Ascending = true;
        }

        public bool Ascending { get; set; }

        public int Compare(ListViewGroup x, ListViewGroup y)
        {
            var compareResult = string.CompareOrdinal(x.Header, y.Header);
            if (!Ascending)
                return -compareResult;
            return compareResult;
        }
    }

    public class ListViewItemFileSizeSorter : ListViewItemSorter
    {
        public ListViewItemFileSizeSorter()
        {
        }

        public ListViewItemFileSizeSorter(int sortColumn, bool ascending)
            : base(sortColumn, ascending)
        {
        }


        public override int OnCompare(string lhs, string rhs)
        {
            var lFileSize = ReformatFileSize(lhs);
            var rFileSize = ReformatFileSize(rhs);
            return lFileSize.CompareTo(rFileSize);
        }

        /// <summary>
        /// Turns display text into a byte count. The current UI culture's group separator is
        /// removed first. The first unit found, checked in the order KB, MB, GB, Byte, selects a
        /// multiplier of 1024, 1048576, 1 GiB or 1. Example: "2 MB" gives 2 × 1048576 = 2097152.
        /// Text with no known unit or no number that parses yields 0 and sorts with zero-size
        /// entries, and fractions are truncated by the cast to long.
        /// </summary>
        private static long ReformatFileSize(string fileSize)
        {
            // Group Separator raus
            var numberSeparator = CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator;
            if (fileSize.IndexOf(numberSeparator, StringComparison.OrdinalIgnoreCase) > -1)
                fileSize = fileSize.Replace(numberSeparator, "");

            var resultAsDouble = 0d;
            var result = 0L;
            string newStr;
            if (fileSize.IndexOf("KB", StringComparison.OrdinalIgnoreCase) > -1)
            {
                newStr = fileSize.Replace("KB", "", false).Trim();
                if (double.TryParse(newStr, out resultAsDouble))
                    result = (long)(resultAsDouble * 1024);
            }
            else if (fileSize.IndexOf("MB", StringComparison.OrdinalIgnoreCase) > -1)
            {
                newStr = fileSize.Replace("MB", "", false).Trim();
                if (double.TryParse(newStr, out resultAsDouble))
                    result = (long)(resultAsDouble * 1048576);
            }
            else if (fileSize.IndexOf("GB", StringComparison.OrdinalIgnoreCase) > -1)
            {
                newStr = fileSize.Replace("GB", "", false).Trim();
                if (double.TryParse(newStr, out resultAsDouble))
                    result = (long)(resultAsDouble * 1073741824);
            }
            else if (fileSize.IndexOf("Byte", StringComparison.OrdinalIgnoreCase) > -1)
            {
                newStr = fileSize.Replace("Byte", "", false).Trim();
                if (double.TryParse(newStr, out resultAsDouble))
                    result = (long)resultAsDouble;
            }
            return result;
        }
    }

    public class ListViewItemVersionSorter : ListViewItemSorter
    {
        public ListViewItemVersionSorter()
        {
        }

        public ListViewItemVersionSorter(int sortColumn, bool ascending)
            : base(sortColumn, ascending)
        {
        }

        /// <summary>
        /// The base Compare has already handled empty cells, so both texts are non-empty here.
        /// </summary>
        public override int OnCompare(string lhs, string rhs)
        {
            var comparer = new VersionComparer();
            return comparer.Compare(lhs, rhs);
        }
    }

    /// <summary>
    /// _comparers is indexed by column. Sort pads it with ListViewTextSort entries up to the column
    /// count, and AddColumnSorter appends. ChangeColumnSorter and GetColumnSorter need the index to
    /// exist, so either call them after a first Sort or add sorters in column order.
    /// </summary>
    public class ListViewSortManager : IDisposable
    {
        private readonly List<ListViewItemSorter> _comparers;
        private ListView _listView;

        /// <summary>
        /// Column -1 together with SortOrder.None means not sorted yet, so the first Sort on any
        /// column starts ascending.
        /// </summary>
        public ListViewSortManager(ListView listView)
        {
            Column = -1;
            GroupAccordingToColumnIndex = -1;
            SortOrder = SortOrder.None;
            GroupComparer = null;
            
            _comparers = new List<ListViewItemSorter>();
            _listView = listView;
            _listView.ColumnClick += ListView_ColumnClick;
        }

        public int Column { get; private set; }

        public SortOrder SortOrder { get; private set; }

        /// <summary>
        /// Enabling removes the click handler and adds it again, so it is not attached twice. It
        /// then reinstalls the sorter for the last sorted column. Disabling unhooks clicks and
        /// removes the sorter, and the items stay in their current order.
        /// </summary>
        public bool SortEnabled
        {
            get { return _listView.ListViewItemSorter != null; }
            set
            {
                if (value)
                {
                    if (SortEnabled) return;

                    _listView.ColumnClick -= ListView_ColumnClick;
                    _listView.ColumnClick += ListView_ColumnClick;

                    // Until Sort has been called, Column is -1 and no sorter is applied.
                    if (Column < 0) return;
                    var comparer = _comparers[Column];
                    comparer.Column = Column;
                    comparer.Ascending = SortOrder == SortOrder.Ascending;
                    _listView.ListViewItemSorter = comparer;
                }
                else
                {
                    if (!SortEnabled) return;

                    _listView.ColumnClick -= ListView_ColumnClick;
                    _listView.ListViewItemSorter = null;
                }
            }
        }

        /// <summary>
        ///     Welchen Comparer zum
        ///     Sortieren von Gruppen verwenden.
        ///     null = Keine Sortierung
        /// </summary>
        public ListViewGroupSorter GroupComparer { get; set; }

        /// <summary>
        ///     Verwende diese Spalte für die Gruppierung.
        ///     Die Gruppen werden nur sortiert, wenn der Column Index
        ///     zum Sortieren == dieser Wert ist.
        /// </summary>
        public int GroupAccordingToColumnIndex { get; set; }

        /// <summary>
        /// A click on the current column flips the direction, and a click on another column starts
        /// ascending. Example: calling Sort(2) three times gives Ascending, Descending, Ascending.
        /// A None order on the current column also flips to Ascending.
        /// </summary>
        public void Sort(int column)
        {
            var sortOrder = SortOrder.Ascending;
            if (column == Column)
            {
                // Reversed SortOrder
                sortOrder = SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }

            Sort(column, sortOrder);
        }

        /// <summary>
        /// A negative column throws here. A column beyond the list view's columns throws from the
        /// list indexer when the order is not None.
        /// </summary>
        public void Sort(int column, SortOrder order)
        {
            if (column < 0)
                throw new IndexOutOfRangeException();

            // Resize Comparers
            if (_listView.Columns.Count > _comparers.Count)
            {
                while (_listView.Columns.Count > _comparers.Count)
                {
                    _comparers.Add(new ListViewTextSort());
                }
            }

            Column = column;
            SortOrder = order;               

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // Groups are reordered before the item sorter is set, because SortGroups reads the
            // Column and SortOrder assigned just above.
            SortGroups();


            // BeginUpdate and the matching EndUpdate below suspend repainting while the sorter
            // changes.
            _listView.InvokeThreadSafe(l=> l.BeginUpdate());

            if (SortOrder != SortOrder.None)
            {
                var comparer = _comparers[Column];
                comparer.Column = Column;
                comparer.Ascending = SortOrder == SortOrder.Ascending;

                // The ListView sorts when a different sorter is assigned. Clearing it first makes
                // reassigning the same instance with a new direction take effect.
                _listView.InvokeThreadSafe(l=> l.ListViewItemSorter = null); 
                _listView.InvokeThreadSafe(l=> l.ListViewItemSorter = comparer); 
            }
            else
            {
                _listView.InvokeThreadSafe(l=>l.ListViewItemSorter = null);
            }

            _listView.InvokeThreadSafe(l=>l.SetSortIcon(column, SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending ));
           _listView.InvokeThreadSafe(l => l.EndUpdate());

            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        ///     Ändern der Sortierung einer Spalte
        /// </summary>
        public void ChangeColumnSorter(int column, ListViewItemSorter columnSorter)
        {
            // The installed sorter is not swapped here, so a new sorter for the current column
            // applies at the next Sort or SortEnabled toggle.
            _comparers[column] = columnSorter;
        }

        public ListViewItemSorter GetColumnSorter(int column)
        {
            return _comparers[column];
        }

        public void AddColumnSorter(ListViewItemSorter columnSorter)
        {
            _comparers.Add(columnSorter);
        }

        /// <summary>
        /// After this, Sort and SortEnabled can no longer be used, because the list view reference
        /// is gone.
        /// </summary>
        public void Dispose()
        {
            _comparers.Clear();
            _listView = null;
        }

        private void ListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            Sort(e.Column);
        }

        /// <summary>
        ///     Sortieren der Gruppen
        /// </summary>
        private void SortGroups()
        {
            // Groups are reordered only when there are at least two of them, a GroupComparer is
            // set, and the sort column equals a valid GroupAccordingToColumnIndex.
            if (_listView.Groups.Count < 2 || GroupComparer == null)
            {
                return;
            }

            if (GroupAccordingToColumnIndex < 0 || GroupAccordingToColumnIndex > (_listView.Columns.Count - 1))
                return;

            if (GroupAccordingToColumnIndex != Column)
                return;

            // Create a map of the original groupings
            var groupings = new Hashtable();
            // Each grouped item's header is recorded before any group is touched; items without a
            // group are skipped.
            foreach (ListViewItem lvi in _listView.Items)
            {
                if (lvi.Group != null)
                    groupings[lvi] = lvi.Group.Header;
            }

            // Sort items and create groups
            foreach (ListViewItem lvi in _listView.Items)
            {
                // The item is reassigned to the group whose header matches its recorded one, and
                // the last match wins if headers repeat. A new group is created when no header
                // matches.
                if (groupings[lvi] == null)
                    continue;
                var txt = -1;
                for (var i = 0; i < _listView.Groups.Count; i++)
                {
                    if (_listView.Groups[i].Header.CompareTo(groupings[lvi]) == 0)
                    {
                        txt = i;
                    }
                }
                if (txt < 0)
                {
                    var lvGrp = new ListViewGroup((string) groupings[lvi]);
                    _listView.Groups.Add(lvGrp);
                    txt = _listView.Groups.IndexOf(lvGrp);
                }
                lvi.Group = _listView.Groups[txt];
            }

            // Sort the groups
            {
                // The groups are copied, sorted in the current direction, then cleared and added
                // back in that order.
                var listViewGroups = new List<ListViewGroup>(_listView.Groups.Count);
                foreach (ListViewGroup grp in _listView.Groups)
                {
                    listViewGroups.Add(grp);
                }

                GroupComparer.Ascending = SortOrder == SortOrder.Ascending;
                listViewGroups.Sort(GroupComparer);

                _listView.Groups.Clear();
                foreach (var grp in listViewGroups)
                {
                    _listView.Groups.Add(grp);
                }
            }
        }
    }

    /// <summary>
    /// This is the default sorter for every column without a specific one. It keeps the base string
    /// comparison.
    /// </summary>
    public class ListViewTextSort : ListViewItemSorter
    {
        public ListViewTextSort()
            : this(0, true, true)
        {
        }

        public ListViewTextSort(int sortColumn, bool ascending)
            : this(sortColumn, ascending, true)
        {
        }

        public ListViewTextSort(int sortColumn, bool ascending, bool caseSensitiv)
        {
            Column = sortColumn;
            Ascending = ascending;
            CaseSensitiv = caseSensitiv;
        }
    }

    public class ListViewItemDateSorter : ListViewItemSorter
    {
        public ListViewItemDateSorter()
        {
        }

        public ListViewItemDateSorter(int sortColumn, bool ascending)
            : base(sortColumn, ascending)
        {
        }

        /// <summary>
        /// Both cells are read with DateTime.Parse under the current culture, so the column text
        /// must be in a format that culture accepts.
        /// </summary>
        public override int OnCompare(string lhs, string rhs)
        {
            return DateTime.Parse(lhs).CompareTo(DateTime.Parse(rhs));
        }
    }

    public class ListViewItemInt32Sorter : ListViewItemSorter
    {
        public ListViewItemInt32Sorter()
        {
        }

        public ListViewItemInt32Sorter(int sortColumn, bool ascending)
            : base(sortColumn, ascending)
        {
        }

        /// <summary>
        /// NumberStyles.Number accepts a sign and group separators in the display text. The sign of
        /// the difference gives the order.
        /// </summary>
        public override int OnCompare(string lhs, string rhs)
        {
            return int.Parse(lhs, NumberStyles.Number) - int.Parse(rhs, NumberStyles.Number);
        }
    }

    public class ListViewItemInt64Sorter : ListViewItemSorter
    {
        public ListViewItemInt64Sorter()
        {
        }

        public ListViewItemInt64Sorter(int sortColumn, bool ascending)
            : base(sortColumn, ascending)
        {
        }

        /// <summary>
        /// CompareTo is used instead of a difference, so the result is -1, 0 or 1.
        /// </summary>
        public override int OnCompare(string lhs, string rhs)
        {
            return long.Parse(lhs, NumberStyles.Number).CompareTo(long.Parse(rhs, NumberStyles.Number));
        }
    }

    public class ListViewItemDoubleSorter : ListViewItemSorter
    {
        public ListViewItemDoubleSorter()
        {
        }

        public ListViewItemDoubleSorter(int sortColumn, bool ascending)
            : base(sortColumn, ascending)
        {
        }

        public override int OnCompare(string lhs, string rhs)
        {
            // The double difference is reduced to -1, 0 or 1 for the int result. A NaN difference
            // fails both tests, so such a pair compares equal.
            var compareResult = (double.Parse(lhs) - double.Parse(rhs));
            if (compareResult > 0)
            {
                return 1;
            }
            if (compareResult < 0)
            {
                return -1;
            }
            return 0;
        }
    }
}
