// Stand-in for Divelements SandRibbon (commercial WinForms toolbar, not served): a ToolStrip
// whose buttons raise Activate; only the members the program calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandRibbon
{
    public class SuperToolTip
    {
        public readonly string Title;
        public readonly string Text;

        public SuperToolTip(string title, string text, Image image, bool flag)
        {
            Title = title;
            Text = text;
        }
    }

    public abstract class WidgetBase
    {
        internal abstract ToolStripItem Item { get; }
    }

    public class Button : WidgetBase
    {
        private readonly ToolStripButton button = new ToolStripButton();

        public event EventHandler Activate;

        public Button()
        {
            button.Click += delegate(object sender, EventArgs e) { if (Activate != null) Activate(this, e); };
        }

        internal override ToolStripItem Item { get { return button; } }

        public Image Image { get { return button.Image; } set { button.Image = value; } }

        public bool Enabled { get { return button.Enabled; } set { button.Enabled = value; } }

        public SuperToolTip ToolTip
        {
            set { button.ToolTipText = value == null ? null : value.Title + Environment.NewLine + value.Text; }
        }
    }

    public class ToolBarStrip
    {
        public readonly List<WidgetBase> Items = new List<WidgetBase>();
    }

    public class ToolBar : ToolStrip
    {
        public ToolBarStrip RootStrip
        {
            set
            {
                Items.Clear();
                foreach (WidgetBase widget in value.Items)
                {
                    Items.Add(widget.Item);
                }
            }
        }
    }
}
