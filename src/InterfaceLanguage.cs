/// <summary>
/// Saved by number; names are the Localization language names.
/// </summary>
public enum InterfaceLanguage
{
    English = 0,
    French = 1,
    German = 2,
    Spanish = 3,
    Italian = 4
}
