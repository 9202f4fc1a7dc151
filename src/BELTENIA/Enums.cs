namespace BELTENIA
{
    /// <summary>Text style names; the member name is the style's name.</summary>
    public enum eTextStyleName { Standard }

    /// <summary>Font file names; the member name is the file's name.</summary>
    public enum eFontName { Hztxt, Tssdeng }
}
