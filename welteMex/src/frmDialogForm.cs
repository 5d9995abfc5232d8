/*
 * Base form for a frmDialog's content: a footer text filling the upper area, a hidden marquee bar
 * and two buttons at the bottom right. Button clicks are passed on as the ButtomF1_Click and
 * ButtomF2_Click events, with this form as sender. The property setters write straight into the
 * controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace welteMex
{
    /// <summary>
    /// Grundform für den Inhalt eines frmDialog: ein Statustext (Footer), eine Arbeitsanzeige und
    /// die Schaltflächen F1 und F2. F2 erscheint erst, wenn sie einen Text bekommt.
    /// </summary>
    public class frmDialogForm : Form
    {
        /// <summary>
        /// Raised with this form, not the button, as sender; without a handler a click does
        /// nothing.
        /// </summary>
        public event EventHandler<EventArgs> ButtomF1_Click;
        public event EventHandler<EventArgs> ButtomF2_Click;

        private Label lblFooter;
        private ProgressBar pbCircle;
        private Button btmF1;
        private Button btmF2;

        public frmDialogForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblFooter = new Label();
            this.pbCircle = new ProgressBar();
            this.btmF1 = new Button();
            this.btmF2 = new Button();
            this.SuspendLayout();

            this.lblFooter.Location = new Point(12, 12);
            this.lblFooter.Name = "lblFooter";
            this.lblFooter.Size = new Size(466, 140);
            this.lblFooter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.pbCircle.Location = new Point(12, 171);
            this.pbCircle.Name = "pbCircle";
            this.pbCircle.Size = new Size(200, 20);
            this.pbCircle.Style = ProgressBarStyle.Marquee;
            this.pbCircle.Visible = false;
            this.pbCircle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            this.btmF2.Location = new Point(322, 168);
            this.btmF2.Name = "btmF2";
            this.btmF2.Size = new Size(75, 25);
            this.btmF2.Visible = false;
            this.btmF2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btmF2.Click += new EventHandler(this.btmF2_Click);

            this.btmF1.Location = new Point(403, 168);
            this.btmF1.Name = "btmF1";
            this.btmF1.Size = new Size(75, 25);
            this.btmF1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btmF1.Click += new EventHandler(this.btmF1_Click);

            this.ClientSize = new Size(490, 205);
            this.Controls.Add(this.lblFooter);
            this.Controls.Add(this.pbCircle);
            this.Controls.Add(this.btmF2);
            this.Controls.Add(this.btmF1);
            this.Name = "frmDialogForm";
            this.ResumeLayout(false);
        }

        #region --- Schaltflächen ---

        public string btmF1_Text
        {
            set { this.btmF1.Text = value; }
        }

        public string btmF2_Text
        {
            set
            {
                this.btmF2.Text = value;
                // Any text, even an empty one, makes F2 visible, and no setter hides it again.
                this.btmF2.Visible = true;
            }
        }

        public bool SetButtonF1Enable
        {
            set { this.btmF1.Enabled = value; }
        }

        public bool SetButtonF2Enable
        {
            set { this.btmF2.Enabled = value; }
        }

        private void btmF1_Click(object sender, EventArgs e)
        {
            // The null check is needed because raising an event with no subscribers would throw a
            // NullReferenceException.
            if (this.ButtomF1_Click != null)
            {
                this.ButtomF1_Click(this, e);
            }
        }

        private void btmF2_Click(object sender, EventArgs e)
        {
            if (this.ButtomF2_Click != null)
            {
                this.ButtomF2_Click(this, e);
            }
        }

        #endregion

        #region --- Status ---

        /// <summary>
        /// Zeigt die Arbeitsanzeige, solange gearbeitet wird.
        /// </summary>
        public bool SetCircleActive
        {
            // The bar has Marquee style, so it animates without a value and only its visibility
            // needs switching.
            set { this.pbCircle.Visible = value; }
        }

        public string Footer
        {
            set { this.lblFooter.Text = value; }
        }

        #endregion
    }
}
