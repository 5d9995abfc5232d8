/*
 * A user control that lists database value entries in a details list view, giving each row an
 * embedded drop-down that shows one of four statuses for the entry's stored data. CreateDesktop
 * builds the rows from a dictionary. It tags each row with its key/value pair and each combo box
 * with its row. When the user commits a choice, the handler follows those tags back to the entry,
 * writes the matching data string, flags the entry as changed and raises MultiStatusBoxChanged.
 * The list width is read from the control's width when CreateDesktop runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using welteMex;
using rswDatabase;


namespace ZALLERIA
{
    public class cMultiStatusBox : UserControl
    {
        private event EventHandler<EventArgs> multiStatusBoxChanged;
        /// <summary>
        /// Public wrapper over the private backing event, which the selection handler checks for
        /// null and raises.
        /// </summary>
        public event EventHandler<EventArgs> MultiStatusBoxChanged
        {
            add
            {
                multiStatusBoxChanged += value;
            }
            remove
            {
                multiStatusBoxChanged -= value;
            }
        }
        IContainer components = null;
        ListViewEx lv = new ListViewEx();

        public cMultiStatusBox()
        {
            InitializeComponent();
        }
        public ListView.ListViewItemCollection GetItemCollection
        {
            get { return this.lv.Items; }
        }
        public void CreateDesktop(Dictionary<string, DB_ValueList> ValueList)
        {
            int hight = 10;

            ImageList il = new ImageList();
            // The small image list's image height sets the row height, so every row is 25 pixels
            // tall, giving the embedded combo boxes room.
            il.ImageSize = new Size(1, 25);
            il.TransparentColor = Color.Transparent;
            lv.View = View.Details;
            lv.Location = new Point(5, hight);
            Controls.Add(lv);
            lv.LargeImageList = il;
            lv.SmallImageList = il;
            // Width is copied once from the control; the anchor set below keeps the list stretched
            // when the control is resized later.
            lv.Width = this.Width - 5;
            lv.Height = 300;
            // 310 is the list's 300-pixel height plus its 10-pixel top offset.
            this.Height = 300 + 10;
            lv.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            lv.Columns.Add("Account", 200);
            lv.Columns.Add("Status", 250);
            ListViewItem lvi;
            foreach (KeyValuePair<string, DB_ValueList> item in ValueList)
            {
                lvi = new ListViewItem(item.Value.ValueName);
                // An empty sub-item fills the Status cell (column 1) so the combo box has a cell
                // to sit in.
                lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, ""));
                lvi.Tag = item;
                lv.Items.Add(lvi);
                ComboBox cb = new ComboBox();
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.Items.Add("D - Eintrag nicht vorhanden / Eintrag entfernen");
                cb.Items.Add("0 - Nicht in der Anmeldemaske anzeigen");
                cb.Items.Add("1 - In der Anmeldemaske anzeigen");
                cb.Items.Add("S - Systemaccount");
                cb.Tag = lvi;
                // lvi.Index is only valid here because the item was added to the list just above.
                lv.AddEmbeddedControl(cb, 1, lvi.Index);

                // Maps stored data to a choice. For example, "65536" selects "S - Systemaccount",
                // while any unmatched value, including null, falls to the first entry.
                switch (item.Value.ValueData)
                {
                    case "0":
                        cb.SelectedItem = cb.Items[1];
                        cb.Name = "0";
                        break;
                    case "1":
                        cb.SelectedItem = cb.Items[2];
                        cb.Name = "1";
                        break;
                    case "65536":
                        cb.SelectedItem = cb.Items[3];
                        cb.Name = "65536";
                        break;
                    default:
                        cb.SelectedItem = cb.Items[0];
                        cb.Name = "[RSW:delword]";
                        break;
                }
                // The handler is attached after the preset selection, and this event fires only on
                // user commits, so the initial setup raises no change.
                cb.SelectionChangeCommitted += new EventHandler(cb_SelectionChangeCommitted);
            }
        }
        void cb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            ListViewItem lvi = (ListViewItem)cb.Tag;
            // Unboxes the pair stored in the row's Tag by CreateDesktop.
            KeyValuePair<string, DB_ValueList> item = (KeyValuePair<string, DB_ValueList>)lvi.Tag;

            // The match is on the displayed text, so these cases must stay identical to the
            // strings added in CreateDesktop. An unmatched text leaves ValueData as it was, but
            // the entry is still flagged as changed.
            switch (cb.Text)
            {
                case "D - Eintrag nicht vorhanden / Eintrag entfernen":
                    item.Value.ValueData = "[RSW:delword]";
                    break;
                case "0 - Nicht in der Anmeldemaske anzeigen":
                    item.Value.ValueData = "0";
                    break;
                case "1 - In der Anmeldemaske anzeigen":
                    item.Value.ValueData = "1";
                    break;
                case "S - Systemaccount":
                    item.Value.ValueData = "65536";
                    break;
                default:
                    break;
            }
            item.Value.IsChange = true;

            if (multiStatusBoxChanged != null)
            {//Event
                // Raised with null in place of EventArgs, so handlers must not read e.
                multiStatusBoxChanged(this, null);
            }
        }
        /// <summary>
        /// Release all used resources.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // c3fachBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "c3fachBox";
            this.Size = new System.Drawing.Size(214, 202);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
