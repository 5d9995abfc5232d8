/*
 * Builds the not-registered notice for the ADM export in code: the constructor puts the tip count
 * into the label text and adds OK and Abbrechen buttons whose DialogResult ends the modal dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZALLERIA
{
    /// <summary>
    /// Meldet vor dem ADM-Export, dass das Programm nicht registriert ist, und wie viele Tipps
    /// exportiert würden: OK (DialogResult.OK) setzt den Export fort, Abbrechen beendet ihn.
    /// </summary>
    public class frmLicense : Form
    {
        public frmLicense(int tipCount)
        {
            Label lblText = new Label();
            lblText.Location = new Point(12, 12);
            lblText.Size = new Size(400, 90);
            // {0} is a line break, and each doubled one leaves a blank line between the three
            // sentences.
            lblText.Text = string.Format(
                "Dieses Programm ist nicht registriert.{0}{0}" +
                "Anzahl der Tipps für die ADM-Datei: {1}{0}{0}" +
                "Mit OK wird der Export fortgesetzt, mit Abbrechen beendet.",
                Environment.NewLine, tipCount);

            Button btmOK = new Button();
            btmOK.Name = "btmOK";
            btmOK.Text = "OK";
            // Setting DialogResult on a button closes the modal dialog when it is clicked, so no
            // click handlers are needed.
            btmOK.DialogResult = DialogResult.OK;
            btmOK.Location = new Point(256, 110);

            Button btmCancel = new Button();
            btmCancel.Name = "btmCancel";
            btmCancel.Text = "Abbrechen";
            btmCancel.DialogResult = DialogResult.Cancel;
            btmCancel.Location = new Point(337, 110);

            this.Text = "Nicht registriert";
            this.ClientSize = new Size(424, 145);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            // Enter continues the export and Escape stops it; closing the window through its title
            // bar also returns Cancel.
            this.AcceptButton = btmOK;
            this.CancelButton = btmCancel;
            this.Controls.AddRange(new Control[] { lblText, btmOK, btmCancel });
        }
    }
}
