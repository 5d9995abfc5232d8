/*
 * Provides a two-list picker in which both ListViews show the same columns, and each row holds an
 * entry value and its display text. The caller fills the lists with AddAvailableEntry and
 * AddSelectedEntry. The buttons or a double click move the marked rows across through Verschieben,
 * which raises TwoListViewChanged, and GetSelectedEntry returns the live collection of the
 * right-hand list. OnResize places all controls by hand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZALLERIA
{
    /// <summary>
    /// Zwei Listen nebeneinander: links die nicht zugewiesenen, rechts die zugewiesenen Einträge;
    /// die Schaltflächen (oder ein Doppelklick) schieben die markierten Einträge hinüber.
    /// Der Text jedes Eintrags ist sein Entry-Wert, die zweite Spalte zeigt Show_Entry.
    /// </summary>
    public class ctwoListView : UserControl
    {
        /// <summary>
        /// This event is raised after each move that carried at least one row, not when entries are
        /// added by code.
        /// </summary>
        public event EventHandler<EventArgs> TwoListViewChanged;

        private Label lblAvailable = new Label();
        private Label lblSelected = new Label();
        private ListView lvAvailable = new ListView();
        private ListView lvSelected = new ListView();
        private Button btmAdd = new Button();
        private Button btmRemove = new Button();

        public ctwoListView()
        {
            // HideSelection false keeps the marked rows visible while the focus is on a button.
            foreach (ListView lv in new ListView[] { lvAvailable, lvSelected })
            {
                lv.View = View.Details;
                lv.FullRowSelect = true;
                lv.HideSelection = false;
                lv.Top = 20;
            }
            lblAvailable.AutoSize = true;
            lblSelected.AutoSize = true;
            btmAdd.Text = ">";
            btmRemove.Text = "<";
            btmAdd.Size = btmRemove.Size = new Size(30, 25);
            btmAdd.Click += delegate { Verschieben(lvAvailable, lvSelected); };
            btmRemove.Click += delegate { Verschieben(lvSelected, lvAvailable); };
            lvAvailable.DoubleClick += delegate { Verschieben(lvAvailable, lvSelected); };
            lvSelected.DoubleClick += delegate { Verschieben(lvSelected, lvAvailable); };
            Controls.AddRange(new Control[] { lblAvailable, lblSelected, lvAvailable, lvSelected, btmAdd, btmRemove });
        }

        #region --- Eigenschaften ---
        public string SetAvailableText
        {
            set { lblAvailable.Text = value; }
        }

        public string SetSelectedText
        {
            set { lblSelected.Text = value; }
        }

        /// <summary>
        /// Spaltenköpfe beider Listen (mindestens zwei Spalten: Entry und Show_Entry).
        /// </summary>
        public string[] SetHeaderText
        {
            set
            {
                foreach (ListView lv in new ListView[] { lvAvailable, lvSelected })
                {
                    lv.Columns.Clear();
                    // At least two columns are always created; with a single header, for example,
                    // the second column gets an empty header.
                    for (int i = 0; i < Math.Max(2, value.Length); i++)
                    {
                        lv.Columns.Add(i < value.Length ? value[i] : string.Empty, 100);
                    }
                }
            }
        }

        /// <summary>
        /// Die zugewiesenen Einträge in ihrer Reihenfolge.
        /// </summary>
        public ListView.ListViewItemCollection GetSelectedEntry
        {
            // This is the list's own collection, not a copy, so rows moved later show up in it.
            get { return lvSelected.Items; }
        }
        #endregion

        #region --- Einträge ---
        public void AddSelectedEntry(string entry, string showEntry)
        {
            lvSelected.Items.Add(new ListViewItem(new string[] { entry, showEntry }));
        }

        public void AddAvailableEntry(string entry, string showEntry)
        {
            lvAvailable.Items.Add(new ListViewItem(new string[] { entry, showEntry }));
        }

        private void Verschieben(ListView von, ListView nach)
        {
            if (von.SelectedItems.Count == 0)
                return;
            // The marked rows are copied first because removing an item changes SelectedItems
            // while it is being walked through.
            ListViewItem[] items = new ListViewItem[von.SelectedItems.Count];
            von.SelectedItems.CopyTo(items, 0);
            foreach (ListViewItem item in items)
            {
                von.Items.Remove(item);
                // Moved rows are appended to the end of the target list, in the order
                // SelectedItems lists them.
                nach.Items.Add(item);
            }
            if (TwoListViewChanged != null)
                TwoListViewChanged(this, EventArgs.Empty);
        }
        #endregion

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The two lists share the width minus a 40-pixel gap for the buttons; at a client size
            // of 440 by 220, each list is 200 wide and 200 high, the right list starts at x 240,
            // and the 30-pixel buttons sit at x 205.
            int breite = (ClientSize.Width - 40) / 2;
            int hoehe = Math.Max(0, ClientSize.Height - 20);
            lvAvailable.SetBounds(0, 20, breite, hoehe);
            lvSelected.SetBounds(breite + 40, 20, breite, hoehe);
            lblAvailable.Location = new Point(0, 2);
            lblSelected.Location = new Point(breite + 40, 2);
            // The buttons straddle the middle of the lists: with a height of 200 the middle is at
            // y 120, so Add spans y 90 to 115 and Remove spans y 125 to 150.
            btmAdd.Location = new Point(breite + 5, 20 + hoehe / 2 - 30);
            btmRemove.Location = new Point(breite + 5, 20 + hoehe / 2 + 5);
        }
    }
}
