/*
 * Parse object of class GameVersion whose one stored field, VersionNumber, is read and written as
 * a string.
 */
using UnityEngine;
using Parse;

[ParseClassNameAttribute("GameVersion")]
public class ParseGameVersion : ParseObject {
    [ParseFieldName("VersionNumber")]
    public string VersionNumber {
        get { return GetProperty<string>("VersionNumber"); }
        set { SetProperty<string>(value, "VersionNumber"); }
    }
}
