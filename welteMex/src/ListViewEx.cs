using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace welteMex
{
    /// <summary>
    /// ListView (Details), die Steuerelemente in Zellen einbettet: jedes liegt über seiner Zelle
    /// und wandert beim Scrollen mit; liegt die Zeile außerhalb der Sicht, wandert es aus dem Bild.
    /// </summary>
    public class ListViewEx : ListView
    {
        private class EmbeddedControl
        {
            public Control Control;
            public int Column;
            public int Row;
        }

        private List<EmbeddedControl> embeddedControls = new List<EmbeddedControl>();

        public ListViewEx()
        {
            // Gezeichnet wird wie gewohnt; das Zeichnen der Zeilen (auch nach dem Scrollen)
            // ist der Anlass, die eingebetteten Steuerelemente neu zu setzen.
            OwnerDraw = true;
        }

        /// <summary>
        /// Legt das Steuerelement über die Zelle (Spalte col, Zeile row).
        /// </summary>
        public void AddEmbeddedControl(Control c, int col, int row)
        {
            EmbeddedControl ec = new EmbeddedControl();
            ec.Control = c;
            ec.Column = col;
            ec.Row = row;
            embeddedControls.Add(ec);
            Controls.Add(c);
            c.BringToFront();
            PlaceControls();
        }

        private void PlaceControls()
        {
            ListViewItem top = TopItem;
            foreach (EmbeddedControl ec in embeddedControls)
            {
                if (ec.Row >= Items.Count || ec.Column >= Columns.Count)
                    continue;
                Rectangle zeile = Items[ec.Row].Bounds;
                int x = zeile.X;
                for (int i = 0; i < ec.Column; i++)
                {
                    x += Columns[i].Width;
                }
                Rectangle zelle = new Rectangle(x, zeile.Y, Columns[ec.Column].Width, zeile.Height);
                // Zellen außerhalb der Sicht (auch halb verdeckte) wandern aus dem Bild; Mono malt ein
                // Steuerelement, das über Visible wieder eingeblendet wird, unter der Liste nicht.
                if (top == null || zelle.Top < top.Bounds.Top || zelle.Bottom > ClientSize.Height)
                    zelle.Y = -2 * zelle.Height - ClientSize.Height;
                if (ec.Control.Bounds != zelle)
                    ec.Control.Bounds = zelle;
            }
        }

        #region --- Zeichnen ---
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawItem(e);
            PlaceControls();
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            PlaceControls();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            PlaceControls();
        }
        #endregion
    }
}
