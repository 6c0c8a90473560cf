using System;
using System.Windows.Forms;

namespace VALVINOR.Core.Extensions.Forms
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the action on the control's own thread: directly when called there, else through Invoke.
        /// </summary>
        public static void InvokeThreadSafe<T>(this T control, Action<T> action) where T : Control
        {
            if (control.InvokeRequired)
                control.Invoke(action, control);
            else
                action(control);
        }

        private const string Ascending = " \u25B2";
        private const string Descending = " \u25BC";

        /// <summary>
        /// Marks the column header with an arrow for the order (none for SortOrder.None) and removes the marks of
        /// the other columns.
        /// </summary>
        public static void SetSortIcon(this ListView listView, int columnIndex, SortOrder order)
        {
            foreach (ColumnHeader column in listView.Columns)
            {
                string text = column.Text;
                if (text.EndsWith(Ascending) || text.EndsWith(Descending))
                    text = text.Substring(0, text.Length - Ascending.Length);
                if (column.Index == columnIndex && order != SortOrder.None)
                    text += order == SortOrder.Ascending ? Ascending : Descending;
                column.Text = text;
            }
        }
    }
}
