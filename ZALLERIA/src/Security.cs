namespace ZALLERIA
{
    /// <summary>
    /// Zugriffsrechte auf Registry-Schlüssel für SybeTo.KeyRights.
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// Lesen eines Schlüssels mit Unterschlüsseln und Sicherheitsangaben (KEY_READ: READ_CONTROL,
        /// KEY_QUERY_VALUE, KEY_ENUMERATE_SUB_KEYS, KEY_NOTIFY).
        /// </summary>
        public const int EXTENDED_READ = 0x20019;
    }
}
