/*
 * Fills an error form and can log the error through log4net: ShowError sets the text, the icon and
 * a read-only details box, and the caller then shows the form.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using log4net;

namespace welteMex
{
    /// <summary>
    /// Fehlerdialog: zeigt den Hinweistext mit Symbol und die Einzelheiten der Ausnahme
    /// (auch die inneren Ausnahmen) und schreibt sie in das Log, wenn ein Logger übergeben wird.
    /// </summary>
    public class frmErrorHandler : Form
    {
        private PictureBox picIcon;
        private Label lblInfoText;
        private TextBox txtDetails;
        private Button btmOK;

        public frmErrorHandler()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.picIcon = new PictureBox();
            this.lblInfoText = new Label();
            this.txtDetails = new TextBox();
            this.btmOK = new Button();
            this.SuspendLayout();

            this.picIcon.Location = new Point(12, 12);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(32, 32);

            this.lblInfoText.Location = new Point(56, 12);
            this.lblInfoText.Name = "lblInfoText";
            this.lblInfoText.Size = new Size(416, 48);
            this.lblInfoText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            this.txtDetails.Location = new Point(12, 68);
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.Multiline = true;
            this.txtDetails.ReadOnly = true;
            this.txtDetails.ScrollBars = ScrollBars.Both;
            this.txtDetails.WordWrap = false;
            this.txtDetails.Size = new Size(460, 220);
            this.txtDetails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.btmOK.Location = new Point(397, 298);
            this.btmOK.Name = "btmOK";
            this.btmOK.Size = new Size(75, 23);
            this.btmOK.Text = "OK";
            this.btmOK.DialogResult = DialogResult.OK;
            this.btmOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            this.AcceptButton = this.btmOK;
            this.ClientSize = new Size(484, 331);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblInfoText);
            this.Controls.Add(this.txtDetails);
            this.Controls.Add(this.btmOK);
            this.Name = "frmErrorHandler";
            this.Text = "Fehler";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Füllt den Dialog mit Text, Symbol und Einzelheiten der Ausnahme; mit Logger wird der Fehler protokolliert.
        /// </summary>
        public void ShowError(Exception ex, string sInfoText, MessageBoxIcon icon, ILog ilog)
        {
            this.lblInfoText.Text = sInfoText;
            this.picIcon.Image = GetIcon(icon);

            StringBuilder details = new StringBuilder();
            // Walks the InnerException chain, outermost exception first; example: an exception
            // wrapping an IOException gives two blocks, each with type, message, stack trace and a
            // blank line; a null ex leaves the box empty.
            for (Exception inner = ex; inner != null; inner = inner.InnerException)
            {
                details.AppendLine(inner.GetType().FullName + ": " + inner.Message);
                details.AppendLine(inner.StackTrace);
                details.AppendLine();
            }
            this.txtDetails.Text = details.ToString();

            if (ilog != null)
            {
                // Logs the info text as message together with the outer exception, which carries
                // the inner ones with it.
                ilog.Error(sInfoText, ex);
            }
        }

        // Die Aufrufer geben MessageBoxIcon.Error oder None.
        private static Image GetIcon(MessageBoxIcon icon)
        {
            // Any icon other than Error leaves the picture empty.
            return icon == MessageBoxIcon.Error ? SystemIcons.Error.ToBitmap() : null;
        }
    }
}
