namespace BELTENIA
{
    /// <summary>
    /// The plug-in's hidden strings and switches. None of the hidden entries is held here: a string
    /// entry gives a placeholder that names it, which no text of the program equals.
    /// </summary>
    public static class EncryptedStrings
    {
        public static string Get(int entry) => "#" + entry;
    }

    public static class EncryptedFlags
    {
        public static bool Get(int entry) => true;
    }
}
