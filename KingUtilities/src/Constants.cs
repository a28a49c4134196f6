/// <summary>
/// Holds a fixed character ID string and its display name.
/// </summary>
public class Constants
{
    public const string GOKU_CHARACTER_ID = "char_goku";
    public const string GOKU_CHARACTER_DISPLAY_NAME = "Goku";
}
