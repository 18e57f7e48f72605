/*
 * Parse object of class LevelVersion that pairs a level's system name with its int CurrentVersion;
 * it is registered in ParseExtraInitialize.
 */
using UnityEngine;
using Parse;

[ParseClassNameAttribute("LevelVersion")]
public class ParseLevelVersion : ParseObject {

    [ParseFieldName("LevelSystemName")]
    public string LevelSystemName {
        get { return GetProperty<string>("LevelSystemName"); }
        set { SetProperty<string>(value, "LevelSystemName"); }
    }

    [ParseFieldName("CurrentVersion")]
    public int CurrentVersion {
        get { return GetProperty<int>("CurrentVersion"); }
        set { SetProperty<int>(value, "CurrentVersion"); }
    }

}
