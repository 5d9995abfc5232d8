/*
 * Builds its label and two buttons in the constructor. The message text comes from the tip row at
 * index tip and from the registry status, and SybeTo turns both type numbers into type names.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using rswDatabase;

namespace ZALLERIA
{
    /// <summary>
    /// Fragt, ob ein vorhandener Wert mit falschem Datentyp gelöscht und durch den des Tipps
    /// ersetzt werden darf: Ja (DialogResult.Yes) erlaubt es, Nein lässt den Wert unangetastet.
    /// </summary>
    public class frmDatentyp : Form
    {
        public frmDatentyp(DB_Tip dbTip, int tip, DB_TipStatus tipStatus)
        {
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            // An empty value name is shown as "(Standard)".
            string valueName = dbTip.TipData[tip].ValueName.Length > 0 ? dbTip.TipData[tip].ValueName : "(Standard)";

            Label lblText = new Label();
            lblText.Location = new Point(12, 12);
            lblText.Size = new Size(420, 110);
            // {1} is a line break, so the key path stands on a line of its own.
            lblText.Text = string.Format(
                "Der Wert \"{0}\" unter{1}{2}{1}hat den Datentyp {3}, der Tipp \"{4}\" erwartet aber {5}.{1}{1}" +
                "Soll der vorhandene Wert gelöscht und durch den Wert des Tipps ersetzt werden?",
                valueName, Environment.NewLine, tipStatus.RegFullPath,
                reg.IntDatenTypToString((int)tipStatus.DatenTyp), dbTip.Header,
                reg.IntDatenTypToString(dbTip.TipData[tip].ValueTyp));

            Button btmYes = new Button();
            btmYes.Text = "&Ja";
            btmYes.DialogResult = DialogResult.Yes;
            btmYes.Location = new Point(276, 130);

            Button btmNo = new Button();
            btmNo.Text = "&Nein";
            btmNo.DialogResult = DialogResult.No;
            btmNo.Location = new Point(357, 130);

            this.Text = "Falscher Datentyp";
            this.ClientSize = new Size(444, 165);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            // Enter and Escape both answer No, so replacing the value needs a click on Ja or
            // Alt+J, and closing the window returns Cancel.
            this.AcceptButton = btmNo;
            this.CancelButton = btmNo;
            this.Controls.AddRange(new Control[] { lblText, btmYes, btmNo });
        }
    }
}
