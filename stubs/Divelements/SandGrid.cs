// Stand-in for Divelements SandGrid (commercial WinForms grid, not served): a ListView in details view
// with check boxes; rows grouped by GroupColumn sit below group rows that open and close on a click;
// only the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Divelements.SandGrid.Rendering
{
    /// <summary>
    /// Darstellung der Tabelle: Farben der Gruppenzeilen.
    /// </summary>
    public class Office2007Renderer
    {
        internal Color GroupBackColor = SystemColors.ControlLight;
        internal Color GroupForeColor = SystemColors.ControlText;
    }
}

namespace Divelements.SandGrid
{
    public enum ColumnAutoSizeMode
    {
        None,
        Spring
    }

    public enum GridLinesDisplayType
    {
        None,
        Solid
    }

    public delegate void GridRowCheckEventHandler(object sender, GridRowCheckEventArgs e);

    public class GridRowCheckEventArgs : EventArgs
    {
        public readonly GridRow Row;

        public GridRowCheckEventArgs(GridRow row)
        {
            Row = row;
        }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : EventArgs
    {
        public readonly SandGrid Grid;

        public SelectionChangedEventArgs(SandGrid grid)
        {
            Grid = grid;
        }
    }

    public class GridColumn
    {
        private string headerText = String.Empty;
        private int width = 100;
        private bool visible = true;
        private ColumnAutoSizeMode autoSize;
        internal SandGrid grid;
        internal ColumnHeader header;

        public string DataPropertyName { get; set; }

        public string HeaderText
        {
            get { return headerText; }
            set
            {
                headerText = value;
                if (header != null) header.Text = value;
            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                width = value;
                if (grid != null) grid.LayoutColumns();
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (grid != null) grid.Refill();
            }
        }

        /// <summary>
        /// Spring: die Spalte füllt die übrige Breite der Tabelle.
        /// </summary>
        public ColumnAutoSizeMode AutoSize
        {
            get { return autoSize; }
            set
            {
                autoSize = value;
                if (grid != null) grid.LayoutColumns();
            }
        }

        /// <summary>
        /// Stelle der Spalte in Columns (ausgeblendete mitgezählt), -1 außerhalb einer Tabelle.
        /// </summary>
        public int Index
        {
            get { return grid == null ? -1 : grid.Columns.columns.IndexOf(this); }
        }
    }

    public class GridColumnCollection
    {
        private readonly SandGrid grid;
        internal readonly List<GridColumn> columns = new List<GridColumn>();

        internal GridColumnCollection(SandGrid grid)
        {
            this.grid = grid;
        }

        public void AddRange(GridColumn[] newColumns)
        {
            foreach (GridColumn column in newColumns)
            {
                column.grid = grid;
                columns.Add(column);
            }
            grid.Refill();
        }

        /// <summary>
        /// Entfernt alle Spalten; damit endet auch die Gruppierung.
        /// </summary>
        public void Clear()
        {
            foreach (GridColumn column in columns)
            {
                column.grid = null;
                column.header = null;
            }
            columns.Clear();
            grid.GroupColumn = null;
        }
    }

    public class GridRowCollection : IEnumerable
    {
        private readonly SandGrid grid;
        internal readonly List<GridRow> rows = new List<GridRow>();

        internal GridRowCollection(SandGrid grid)
        {
            this.grid = grid;
        }

        public void Add(GridRow row)
        {
            row.grid = grid;
            rows.Add(row);
            grid.RowAdded(row);
        }

        public void Clear()
        {
            foreach (GridRow row in rows)
            {
                row.grid = null;
                row.item = null;
                row.group = null;
            }
            rows.Clear();
            grid.Refill();
        }

        public IEnumerator GetEnumerator()
        {
            return rows.GetEnumerator();
        }
    }

    /// <summary>
    /// Eine Gruppe gleicher Werte der GroupColumn.
    /// </summary>
    public class GridGroup
    {
        private readonly SandGrid grid;
        internal readonly string Text;
        internal readonly List<GridRow> Rows = new List<GridRow>();
        internal ListViewItem item;
        internal bool expanded = true;

        internal GridGroup(SandGrid grid, string text)
        {
            this.grid = grid;
            Text = text;
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value) return;
                expanded = value;
                grid.Refill();
            }
        }
    }

    /// <summary>
    /// Eine Zeile; abgeleitete Klassen liefern die Zellwerte über GetCellValue.
    /// </summary>
    public class GridRow
    {
        internal SandGrid grid;
        internal ListViewItem item;
        internal GridGroup group;
        internal bool isChecked;

        public int Height { get; set; }

        /// <summary>
        /// Setzen von außen löst AfterCheck nicht aus; das tut nur der Klick auf das Kästchen.
        /// </summary>
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                if (item != null) grid.SetItemChecked(item, value);
            }
        }

        /// <summary>
        /// Die Gruppe der Zeile; null, solange die Tabelle nicht gruppiert ist.
        /// </summary>
        public GridGroup Group
        {
            get { return group; }
        }

        public virtual object GetCellValue(GridColumn column)
        {
            return null;
        }
    }

    public static class DataUtilities
    {
        /// <summary>
        /// Ersetzt die Zeilen durch je eine Zeile vom Typ rowType für jedes Objekt; rowType braucht
        /// einen Konstruktor mit dem Objekt als einzigem Argument.
        /// </summary>
        public static void BindToClassInstances(SandGrid grid, IList items, Type rowType)
        {
            grid.Rows.Clear();
            foreach (object item in items)
            {
                grid.Rows.Add((GridRow)Activator.CreateInstance(rowType,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { item }, null));
            }
        }
    }

    public class SandGrid : Control
    {
        /// <summary>
        /// Breite des Kästchens links in einer Zeile; ein Klick rechts davon öffnet/schließt eine Gruppe.
        /// </summary>
        private const int CheckBoxWidth = 20;

        private readonly ListView list = new ListView();
        private readonly GridColumnCollection columns;
        private readonly GridRowCollection rows;
        private GridColumn groupColumn;
        private Dictionary<string, GridGroup> groups = new Dictionary<string, GridGroup>();
        private Rendering.Office2007Renderer renderer = new Rendering.Office2007Renderer();
        /// <summary>
        /// Während die Liste gefüllt wird, gelten ihre Check-Ereignisse nicht als Klick.
        /// </summary>
        private bool filling;

        public event GridRowCheckEventHandler AfterCheck;
        public event SelectionChangedEventHandler SelectionChanged;

        public SandGrid()
        {
            columns = new GridColumnCollection(this);
            rows = new GridRowCollection(this);

            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.HideSelection = false;
            list.ItemChecked += list_ItemChecked;
            list.MouseClick += list_MouseClick;
            list.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs(this));
            };
            list.Resize += delegate(object sender, EventArgs e) { LayoutColumns(); };
            Controls.Add(list);
        }

        public bool AllowGroupCollapse { get; set; }

        public bool CheckBoxes
        {
            get { return list.CheckBoxes; }
            set { list.CheckBoxes = value; }
        }

        public bool ShowColumnHeaders
        {
            get { return list.HeaderStyle != ColumnHeaderStyle.None; }
            set { list.HeaderStyle = value ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.None; }
        }

        public GridLinesDisplayType GridLines
        {
            get { return list.GridLines ? GridLinesDisplayType.Solid : GridLinesDisplayType.None; }
            set { list.GridLines = value == GridLinesDisplayType.Solid; }
        }

        public GridColumnCollection Columns
        {
            get { return columns; }
        }

        public GridRowCollection Rows
        {
            get { return rows; }
        }

        /// <summary>
        /// Die Spalte, in der die Gruppenzeilen ihren Titel zeigen.
        /// </summary>
        public GridColumn PrimaryColumn { get; set; }

        public Rendering.Office2007Renderer Renderer
        {
            get { return renderer; }
            set
            {
                renderer = value;
                Refill();
            }
        }

        /// <summary>
        /// Die Zeilen werden nach dem Wert dieser Spalte gruppiert; null: keine Gruppen.
        /// </summary>
        public GridColumn GroupColumn
        {
            get { return groupColumn; }
            set
            {
                groupColumn = value;
                groups.Clear();
                Refill();
            }
        }

        public int SelectedElementCount
        {
            get { return SelectedElements.Length; }
        }

        /// <summary>
        /// Die ausgewählten Zeilen (Gruppenzeilen zählen nicht).
        /// </summary>
        public GridRow[] SelectedElements
        {
            get
            {
                List<GridRow> selected = new List<GridRow>();
                foreach (ListViewItem item in list.SelectedItems)
                {
                    GridRow row = item.Tag as GridRow;
                    if (row != null) selected.Add(row);
                }
                return selected.ToArray();
            }
        }

        internal void SetItemChecked(ListViewItem item, bool value)
        {
            filling = true;
            item.Checked = value;
            filling = false;
        }

        internal void RowAdded(GridRow row)
        {
            if (groupColumn != null || row.Height > 0)
            {
                Refill();
                return;
            }
            filling = true;
            AddItem(row);
            filling = false;
        }

        /// <summary>
        /// Baut Spalten und Einträge der Liste neu auf; Gruppen behalten ihren offenen/geschlossenen Zustand.
        /// </summary>
        internal void Refill()
        {
            filling = true;
            list.BeginUpdate();
            list.Items.Clear();
            list.Columns.Clear();
            foreach (GridColumn column in columns.columns)
            {
                column.header = column.Visible ? list.Columns.Add(column.HeaderText) : null;
            }

            // Die Zeilenhöhe richtet die Liste nach der Höhe ihrer kleinen Bilder.
            int height = 0;
            foreach (GridRow row in rows.rows)
            {
                height = Math.Max(height, Math.Min(row.Height, 256));
            }
            if (height > 0)
            {
                ImageList images = new ImageList();
                images.ImageSize = new Size(1, height);
                list.SmallImageList = images;
            }
            else
            {
                list.SmallImageList = null;
            }

            Dictionary<string, GridGroup> oldGroups = groups;
            groups = new Dictionary<string, GridGroup>();
            List<GridGroup> order = new List<GridGroup>();
            foreach (GridRow row in rows.rows)
            {
                row.item = null;
                row.group = null;
                if (groupColumn == null)
                {
                    AddItem(row);
                    continue;
                }
                string key = Convert.ToString(row.GetCellValue(groupColumn));
                GridGroup group;
                if (!groups.TryGetValue(key, out group))
                {
                    group = new GridGroup(this, key);
                    GridGroup old;
                    if (oldGroups.TryGetValue(key, out old)) group.expanded = old.expanded;
                    groups.Add(key, group);
                    order.Add(group);
                }
                group.Rows.Add(row);
                row.group = group;
            }

            foreach (GridGroup group in order)
            {
                AddGroupItem(group);
                if (group.expanded)
                {
                    foreach (GridRow row in group.Rows)
                    {
                        AddItem(row);
                    }
                }
            }
            list.EndUpdate();
            LayoutColumns();
            filling = false;
        }

        private void AddItem(GridRow row)
        {
            List<string> texts = new List<string>();
            foreach (GridColumn column in columns.columns)
            {
                if (column.header != null) texts.Add(Convert.ToString(row.GetCellValue(column)));
            }
            ListViewItem item = new ListViewItem(texts.ToArray());
            item.Checked = row.isChecked;
            item.Tag = row;
            row.item = item;
            list.Items.Add(item);
        }

        private void AddGroupItem(GridGroup group)
        {
            List<string> texts = new List<string>();
            bool allChecked = true;
            foreach (GridColumn column in columns.columns)
            {
                if (column.header == null) continue;
                bool title = PrimaryColumn == null || !PrimaryColumn.Visible ? texts.Count == 0 : column == PrimaryColumn;
                texts.Add(title ? String.Format("{0} {1} ({2})", group.expanded ? "[-]" : "[+]", group.Text, group.Rows.Count) : String.Empty);
            }
            foreach (GridRow row in group.Rows)
            {
                allChecked &= row.isChecked;
            }
            ListViewItem item = new ListViewItem(texts.ToArray());
            item.Font = new Font(list.Font, FontStyle.Bold);
            item.BackColor = renderer.GroupBackColor;
            item.ForeColor = renderer.GroupForeColor;
            item.Checked = allChecked;
            item.Tag = group;
            group.item = item;
            list.Items.Add(item);
        }

        /// <summary>
        /// Die Spring-Spalte erhält die Breite, die die anderen sichtbaren Spalten übrig lassen.
        /// </summary>
        internal void LayoutColumns()
        {
            int rest = list.ClientSize.Width;
            GridColumn spring = null;
            foreach (GridColumn column in columns.columns)
            {
                if (column.header == null) continue;
                if (column.AutoSize == ColumnAutoSizeMode.Spring && spring == null)
                {
                    spring = column;
                }
                else
                {
                    column.header.Width = column.Width;
                    rest -= column.Width;
                }
            }
            if (spring != null) spring.header.Width = Math.Max(rest, 50);
        }

        /// <summary>
        /// Ein Klick auf das Kästchen einer Zeile löst AfterCheck aus; das Kästchen einer Gruppenzeile
        /// setzt alle Zeilen der Gruppe.
        /// </summary>
        private void list_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (filling) return;
            GridGroup group = e.Item.Tag as GridGroup;
            List<GridRow> changed = new List<GridRow>();
            if (group != null)
            {
                changed.AddRange(group.Rows);
            }
            else
            {
                changed.Add((GridRow)e.Item.Tag);
            }
            foreach (GridRow row in changed)
            {
                if (row.isChecked == e.Item.Checked) continue;
                row.Checked = e.Item.Checked;
                if (AfterCheck != null) AfterCheck(this, new GridRowCheckEventArgs(row));
            }
            group = changed[0].group;
            if (group != null && group.item != null) SetItemChecked(group.item, group.Rows.TrueForAll(row => row.isChecked));
        }

        private void list_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewItem item = list.GetItemAt(e.X, e.Y);
            GridGroup group = item == null ? null : item.Tag as GridGroup;
            if (group != null && AllowGroupCollapse && (!list.CheckBoxes || e.X > CheckBoxWidth))
            {
                group.Expanded = !group.Expanded;
            }
        }
    }
}
