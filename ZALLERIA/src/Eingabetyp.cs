namespace ZALLERIA
{
    /// <summary>
    /// Eingabetyp (InputTyp) einer Tippzeile; die Zahlen sind die der Tipp-Datenbank und des
    /// Schalters in cTipShow.SetTipp (9 und 13 sind dort nicht umgesetzt).
    /// </summary>
    public enum Eingabetyp
    {
        YesNo = 1,
        TextBox = 2,
        NumberBox = 3,
        ComboBox = 4,
        RadioButtonBox = 5,
        DriveBox = 6,
        ColorBox = 7,
        colDetailList = 8,
        SecurityBox = 10,
        TwoListView = 11,
        MultiStatusBox = 12,
        delKey = 14,
        MultiTextBox = 15,
    }
}
