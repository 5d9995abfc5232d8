/*
 * rswTippDB is an empty component that only groups three data structs: a tip with its panel and
 * entry, the load state and paths of a database, and a pending panel change. tipPanelTypen lists
 * the labels of the tip panel types.
 */
#region Using directives

using System.Windows.Forms;
using log4net;

using Divelements.Navisight;
using rswDatabase;
#endregion

namespace ZALLERIA
{
	#region Public Struct's
	public class rswTippDB : System.ComponentModel.Component
	{
		private System.ComponentModel.IContainer components;

		public rswTippDB()
		{
			InitializeComponent();
		}

		public rswTippDB(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		public struct TipNumber
		{
			public int tipNumber;
			public int panelNr;
			public string entry;
			public DB_TipData tipData;
			public int cgbNumber;
		}

		public struct oDB_Status
		{
			public bool bDBLoad;
			public RSWDatabase db;
			public string sDBName;
			public string sDBPfad;
			public string sDBAnzName;
		}

		public struct SetPanelChange
		{
			public ExplorerBar tipPanelGroup;
			public bool isChange;
		}
	}
	#endregion

	#region Internal Class's
	internal class tipPanelTypen
	{
		/// <summary>
		/// MaxPanel is fixed at 7 and matches the seven labels in sTyp.
		/// </summary>
		private const int maxPanel=7;
		public int MaxPanel
		{
			get
			{
				return maxPanel;
			}
		}
		/// <summary>
		/// The index of a label is its panel type, running from 0 to 6.
		/// </summary>
		public string[] sTyp=new string[]{"HKCR", "HKU", "HKCU", "HKLM", "Policy-HKCU", "Policy-HKLM", "INI-Dateien"};
	}
	#endregion
}
