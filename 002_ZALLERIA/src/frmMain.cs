using System;
using System.Windows.Forms;

namespace ZALLERIA
{
	/// <summary>
	/// Das Hauptfenster: links die Bäume Tipps, Verlauf und Sicherungen, rechts die gewählte Ansicht,
	/// oben die Befehle, unten die Statuszeile.
	/// </summary>
	public partial class frmMain : Form
	{
		public frmMain()
		{
			InitializeComponent();
		}

		#region --- Ansicht ---
		/// <summary>
		/// Zeigt ein Steuerelement im Ansichtsbereich an Stelle des vorigen.
		/// </summary>
		private void ShowView(Control view)
		{
			Control[] old = new Control[pnlView.Controls.Count];
			pnlView.Controls.CopyTo(old, 0);
			pnlView.Controls.Clear();
			foreach (Control control in old)
			{
				control.Dispose();
			}
			if (view != null)
			{
				view.Dock = DockStyle.Fill;
				pnlView.Controls.Add(view);
			}
		}
		#endregion

		#region --- Statuszeile ---
		/// <summary>
		/// Zeigt einen Text in der Statuszeile; darf aus jedem Thread gerufen werden.
		/// </summary>
		public void SetInfoText(string text)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action<string>(SetInfoText), text);
				return;
			}
			stInfoText.Text = text;
		}
		#endregion

		#region --- Befehle ---
		private void mnuBeenden_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region --- Optionen ---
		private void mnuOptionen_Click(object sender, EventArgs e)
		{
			using (frmOptionen frm = new frmOptionen())
			{
				frm.ShowDialog(this);
			}
		}
		#endregion
	}
}
