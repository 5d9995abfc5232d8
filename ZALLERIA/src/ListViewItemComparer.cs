/*
 * Sorts ListView rows by the text of one column, using the result of string.Compare as is for
 * ascending order and negated for descending order.
 */
using System.Collections;
using System.Windows.Forms;

namespace ZALLERIA
{
    /// <summary>
    /// Vergleicht zwei ListViewItems nach dem Text einer Spalte, auf- oder absteigend.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private int column;
        private SortOrder order;

        public ListViewItemComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            int result = string.Compare(SpaltenText((ListViewItem)x), SpaltenText((ListViewItem)y));
            return order == SortOrder.Descending ? -result : result;
        }

        private string SpaltenText(ListViewItem item)
        {
            // A row with fewer subitems than the column counts as empty text, so it sorts first in
            // ascending order.
            return column < item.SubItems.Count ? item.SubItems[column].Text : string.Empty;
        }
    }
}
