/*
 * Frames a content form under a white header holding an icon, a title and a text. The caller sets
 * the properties, DialogForm included, and then calls Show. Show sizes the frame, turns the
 * content form into a borderless child and shows the frame modal or modeless, depending on
 * LockSystem. The content form is added and shown only in the frame's Shown handler, and closing
 * it closes the frame too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace welteMex
{
    /// <summary>
    /// Dialograhmen: oben Symbol, Titel und Inhaltstext, darunter die DialogForm. Mit LockSystem
    /// ist er modal. Er schließt sich, wenn die DialogForm geschlossen wird.
    /// </summary>
    public class frmDialog : Form
    {
        private Panel pnlHead;
        private PictureBox picIcon;
        private Label lblTitle;
        private Label lblContent;
        private frmDialogForm dialogForm;
        private IWin32Window owner;
        private bool lockSystem;

        public frmDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pnlHead = new Panel();
            this.picIcon = new PictureBox();
            this.lblTitle = new Label();
            this.lblContent = new Label();
            this.pnlHead.SuspendLayout();
            this.SuspendLayout();

            this.picIcon.Location = new Point(12, 12);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(32, 32);

            this.lblTitle.Location = new Point(56, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(422, 24);
            this.lblTitle.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.Navy;
            this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            this.lblContent.Location = new Point(56, 40);
            this.lblContent.Name = "lblContent";
            this.lblContent.Size = new Size(422, 48);
            this.lblContent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            this.pnlHead.BackColor = Color.White;
            this.pnlHead.Dock = DockStyle.Top;
            this.pnlHead.Name = "pnlHead";
            this.pnlHead.Size = new Size(490, 96);
            this.pnlHead.Controls.Add(this.picIcon);
            this.pnlHead.Controls.Add(this.lblTitle);
            this.pnlHead.Controls.Add(this.lblContent);

            this.ClientSize = new Size(490, 96);
            this.Controls.Add(this.pnlHead);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "frmDialog";
            this.Shown += new EventHandler(this.frmDialog_Shown);
            this.pnlHead.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region --- Eigenschaften ---

        /// <summary>
        /// Hides Form.Owner with new: the value is only stored and later passed to ShowDialog or
        /// Show, so Form.Owner itself is never set here.
        /// </summary>
        public new IWin32Window Owner
        {
            set { this.owner = value; }
        }

        public string WindowTitle
        {
            set { this.Text = value; }
        }

        public string Title
        {
            set { this.lblTitle.Text = value; }
        }

        public string Content
        {
            set { this.lblContent.Text = value; }
        }

        public VDialogIcon MainIcon
        {
            set
            {
                if (value == VDialogIcon.Question)
                {
                    this.picIcon.Image = SystemIcons.Question.ToBitmap();
                }
            }
        }

        /// <summary>
        /// true: der Dialog ist modal, der Benutzer bleibt darin, bis er geschlossen wird.
        /// </summary>
        public bool LockSystem
        {
            set { this.lockSystem = value; }
        }

        public frmDialogForm DialogForm
        {
            set { this.dialogForm = value; }
        }

        #endregion

        #region --- Anzeigen ---

        /// <summary>
        /// Zeigt den Rahmen in der Größe der DialogForm; die DialogForm selbst kommt erst hinein,
        /// wenn der Rahmen angezeigt ist, damit ihr Shown-Ereignis ein fertiges Fenster vorfindet.
        /// </summary>
        public new void Show()
        {
            // DialogForm must be set first, or this line throws a NullReferenceException; example:
            // a 490 by 205 content form with the 96 high header gives a 490 by 301 client area.
            this.ClientSize = new Size(this.dialogForm.ClientSize.Width, this.pnlHead.Height + this.dialogForm.ClientSize.Height);
            // A top-level form cannot be added to another control's Controls, so this must be
            // false before frmDialog_Shown adds it.
            this.dialogForm.TopLevel = false;
            this.dialogForm.FormBorderStyle = FormBorderStyle.None;
            this.dialogForm.Dock = DockStyle.Fill;
            this.dialogForm.FormClosed += new FormClosedEventHandler(this.dialogForm_FormClosed);
            if (this.lockSystem)
            {
                // Blocks until the frame closes; the modeless branch returns at once.
                this.ShowDialog(this.owner);
            }
            else
            {
                base.Show(this.owner);
            }
        }

        private void frmDialog_Shown(object sender, EventArgs e)
        {
            this.Controls.Add(this.dialogForm);
            // Docking runs from back to front in z-order, so bringing the Fill-docked form to the
            // front makes it take only the space left below the Top-docked header.
            this.dialogForm.BringToFront();
            this.dialogForm.Show();
        }

        private void dialogForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Lets a button handler end the whole dialog just by closing its content form.
            this.Close();
        }

        #endregion
    }
}
