/*
 * Event data for a column change, with a column index and a width; both are plain settable
 * integers with no range checks.
 */
using System;

namespace MIVEZA.TreeView
{
    public class ColumnEventArgs : EventArgs
    {
        private int columnIndex;
        private int width;

        public int ColumnIndex
        {
            get { return columnIndex; }
            set { columnIndex = value; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }
    }
}
