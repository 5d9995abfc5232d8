using System.Windows.Forms;

namespace welteMex
{
    /// <summary>
    /// Grundlage einer Seite im Optionen-Dialog; OptionsName ist der Titel der Seite.
    /// </summary>
    public class cOptionsPanel : UserControl
    {
        public string OptionsName { get; set; }
    }
}
