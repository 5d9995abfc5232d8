using System;
using System.Linq;
using System.Windows.Forms;
using rswDatabase;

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
			LoadTipTree();
		}

		#region --- Tipps ---
		/// <summary>
		/// Füllt den Baum Tipps aus der Tipp-Datenbank: die Gruppen (GroupName), darunter ihre Tipps
		/// (Header), beide alphabetisch. Der Knoten eines Tipps trägt den DB_Tip im Tag.
		/// </summary>
		private void LoadTipTree()
		{
			tvTipps.BeginUpdate();
			tvTipps.Nodes.Clear();
			if (Program.TipDB != null)
			{
				foreach (DB_Tip tip in Program.TipDB.Tips.OrderBy(t => t.GroupName).ThenBy(t => t.Header))
				{
					TreeNode group = tvTipps.Nodes[tip.GroupName];
					if (group == null)
					{
						group = tvTipps.Nodes.Add(tip.GroupName, tip.GroupName);
					}
					TreeNode node = group.Nodes.Add(tip.TipID.ToString(), tip.Header);
					node.Tag = tip;
				}
			}
			tvTipps.EndUpdate();
		}
		#endregion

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
