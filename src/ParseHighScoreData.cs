/*
 * Parse object of class ParseHighScoreData storing a rank, an int user ID, a level system name and
 * a level time. ParseExtraInitialize registers it alongside the other Parse subclasses.
 */
using UnityEngine;
using Parse;


[ParseClassNameAttribute("ParseHighScoreData")]
public class ParseHighScoreData : ParseObject {
    [ParseFieldName("Ranking")]
    public int Ranking {
        get { return GetProperty<int>("Ranking"); }
        set { SetProperty<int>(value, "Ranking"); }
    }

    [ParseFieldName("UserID")]
    public int UserID {
        get { return GetProperty<int>("UserID"); }
        set { SetProperty<int>(value, "UserID"); }
    }

    [ParseFieldName("LevelSystemName")]
    public string LvlSysName {
        // Read and written under the key LvlSysName.
        get { return GetProperty<string>("LvlSysName"); }
        set { SetProperty<string>(value,"LvlSysName"); }
    }
    
    [ParseFieldName("LevelTime")]
    public float LevelTime {
        get { return GetProperty<float>("LevelTime"); }
        set { SetProperty<float>(value, "LevelTime"); }
    }

    void Awake() {
        ParseObject.RegisterSubclass<ParseHighScoreData>();
    }
}
