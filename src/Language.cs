/// <summary>
/// The languages. English, the only member, has value 0.
/// </summary>
public enum Language
{
    English
}
