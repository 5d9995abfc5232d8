using System;

namespace welteMex
{
    /// <summary>
    /// Ein Eintrag der Betriebssystem-Tabelle von BSSysteme: Spaltenname der Tipp-Datenbank,
    /// Beschreibung, Kurzbeschreibung und ob es eine Listen-/Sortierauswahl statt eines Systems ist.
    /// </summary>
    public class Systeme
    {
        public readonly string DBColumnName;
        public readonly string Description;
        public readonly string ShortDescription;
        public readonly bool IsNoBS;

        public Systeme(string dbColumnName, string description, string shortDescription, bool isNoBS)
        {
            this.DBColumnName = dbColumnName;
            this.Description = description;
            this.ShortDescription = shortDescription;
            this.IsNoBS = isNoBS;
        }
    }
}
