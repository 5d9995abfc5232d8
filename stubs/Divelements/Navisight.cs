// Stand-in for Divelements Navisight (commercial WinForms explorer bar, not served): panes with a
// header (text, image) stacked in a scrolling bar, collapsible; only the members the program calls.
using System.Drawing;
using System.Windows.Forms;
using Divelements.Navisight.Rendering;

namespace Divelements.Navisight.Rendering
{
    public enum WindowsXPColorScheme
    {
        Blue
    }

    /// <summary>Farben der Kopfzeilen nach dem Farbschema.</summary>
    public class WindowsXPRenderer
    {
        public WindowsXPColorScheme ColorScheme { get; set; }

        internal Color HeaderColor(bool heading)
        {
            // Blue ist das einzige Schema.
            return heading ? Color.FromArgb(33, 89, 201) : Color.FromArgb(198, 211, 247);
        }
    }
}

namespace Divelements.Navisight
{
    public enum ExplorerBarPaneHeaderType
    {
        Normal,
        Heading1
    }

    /// <summary>Leiste, die ihre sichtbaren Panes untereinander stapelt und bei Bedarf scrollt.</summary>
    public class ExplorerBar : ScrollableControl
    {
        private const int Abstand = 8;
        private readonly WindowsXPRenderer renderer = new WindowsXPRenderer();

        public ExplorerBar()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public WindowsXPRenderer Renderer
        {
            get { return renderer; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Erscheint durch das Stapeln die Bildlaufleiste, wird die Leiste schmaler: dann noch einmal.
            for (int breite = -1; breite != Breite(); )
            {
                breite = Breite();
                Stapeln(breite - 2 * Abstand);
                base.OnLayout(levent);
            }
        }

        private int Breite()
        {
            // Mono zählt die senkrechte Bildlaufleiste zum Client-Bereich, Windows nicht.
            if (VerticalScroll.Visible && ClientSize.Width == Width)
                return ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
            return ClientSize.Width;
        }

        private void Stapeln(int breite)
        {
            int y = AutoScrollPosition.Y + Abstand;
            foreach (Control pane in Controls)
            {
                if (!pane.Visible)
                    continue;
                if (pane.Left != Abstand || pane.Top != y || pane.Width != breite)
                    pane.SetBounds(Abstand, y, breite, 0, BoundsSpecified.Location | BoundsSpecified.Width);
                y += pane.Height + Abstand;
            }
        }
    }

    /// <summary>Pane mit Kopfzeile (Text, Bild); ein Klick auf die Kopfzeile klappt den Inhalt ein oder aus.</summary>
    public class ExplorerBarPane : ScrollableControl
    {
        private const int KopfHoehe = 25;
        private const int Rand = 8;
        private Image headerImage;
        private bool collapsed;
        private int expandedHeight;
        private Size expandedMinimumSize;

        public ExplorerBarPane()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                     | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            // Angedockter Inhalt bleibt unter der Kopfzeile.
            Padding = new Padding(0, KopfHoehe, 0, 0);
        }

        /// <summary>So breit, wie die Leiste ein Pane in ihrer Anfangsgröße (224) stellt.</summary>
        protected override Size DefaultSize
        {
            get { return new Size(208, KopfHoehe); }
        }

        public ExplorerBarPaneHeaderType HeaderType { get; set; }

        /// <summary>Lage und Breite setzt die Leiste; die Verankerung wird nur gemerkt.</summary>
        public new AnchorStyles Anchor { get; set; }

        public Image HeaderImage
        {
            get { return headerImage; }
            set { headerImage = value; Invalidate(); }
        }

        /// <summary>Eingeklappt bleibt nur die Kopfzeile sichtbar; Höhe und Mindestgröße des Inhalts werden gemerkt.</summary>
        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                if (collapsed == value)
                    return;
                if (value)
                {
                    expandedHeight = Height;
                    expandedMinimumSize = base.MinimumSize;
                    base.MinimumSize = Size.Empty;
                    Height = KopfHoehe;
                    collapsed = true;
                }
                else
                {
                    collapsed = false;
                    base.MinimumSize = expandedMinimumSize;
                    Height = expandedHeight;
                }
                Invalidate();
                if (Parent != null)
                    Parent.PerformLayout();
            }
        }

        public override Size MinimumSize
        {
            get { return collapsed ? expandedMinimumSize : base.MinimumSize; }
            set
            {
                if (collapsed)
                    expandedMinimumSize = value;
                else
                    base.MinimumSize = value;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Eingeklappt gilt eine neue Höhe erst beim Ausklappen; auch das Layout (ohne Angabe) klappt nicht auf.
            if (collapsed)
            {
                if ((specified & BoundsSpecified.Height) != 0)
                    expandedHeight = height;
                height = KopfHoehe;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Aufgeklappt wächst das Pane mit seinem Inhalt (Panes ohne gesetzte Höhe).
            if (collapsed)
                return;
            int unten = KopfHoehe;
            foreach (Control c in Controls)
            {
                if (c.Dock == DockStyle.None)
                    unten = System.Math.Max(unten, c.Bottom + Rand);
            }
            if (Height < unten)
                Height = unten;
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && e.Y < KopfHoehe)
                Collapsed = !collapsed;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ExplorerBar bar = Parent as ExplorerBar;
            WindowsXPRenderer renderer = bar != null ? bar.Renderer : new WindowsXPRenderer();
            bool heading = HeaderType == ExplorerBarPaneHeaderType.Heading1;
            Rectangle kopf = new Rectangle(0, 0, Width, KopfHoehe);
            using (Brush b = new SolidBrush(renderer.HeaderColor(heading)))
            {
                e.Graphics.FillRectangle(b, kopf);
            }
            int x = 4;
            if (headerImage != null)
            {
                e.Graphics.DrawImage(headerImage, x, (KopfHoehe - 16) / 2, 16, 16);
                x += 20;
            }
            Color textFarbe = heading ? Color.White : Color.FromArgb(33, 93, 198);
            using (Font f = new Font(Font, FontStyle.Bold))
            {
                Rectangle textRect = new Rectangle(x, 0, Width - x - 20, KopfHoehe);
                TextRenderer.DrawText(e.Graphics, Text, f, textRect, textFarbe,
                                      TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(e.Graphics, collapsed ? "+" : "-", f, new Rectangle(Width - 20, 0, 16, KopfHoehe),
                                      textFarbe, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
        }
    }
}
