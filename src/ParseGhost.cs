/*
 * Parse object of class Ghosts. Name, UserID and LevelSystemName are stored fields, and GhostData
 * is a relation to GhostsData objects holding the bytes. GhostType and GhostByteData are plain
 * in-memory fields that are not written through SetProperty.
 */
using UnityEngine;
using Parse;

[ParseClassNameAttribute("Ghosts")]
public class ParseGhost : ParseObject {
    GhostType ghostType;
    byte[] ghostByteData;
    [ParseFieldName("Name")]
    public string Name {
        get { return GetProperty<string>("Name"); }
        set { SetProperty<string>(value, "Name"); }
    }

    [ParseFieldName("GhostData")]
    public ParseRelation<ParseGhostData> GhostData {
        get { return GetRelationProperty<ParseGhostData>("GhostData"); }
    }

    [ParseFieldName("UserID")]
    public string UserID {
        get { return GetProperty<string>("UserID"); }
        set { SetProperty<string>(value, "UserID"); }
    }

    [ParseFieldName("SteamID")]
    public ulong SteamID {
        // Reads the stored UserID key as a ulong; there is no setter.
        get { return GetProperty<ulong>("UserID"); }        
    }


    [ParseFieldName("LevelSystemName")]
    public string LevelSystemName {
        get { return GetProperty<string>("LevelSystemName"); }
        set { SetProperty<string>(value, "LevelSystemName"); }
    }

    public GhostType GhostType {
        get { return ghostType; }
        set { ghostType = value; }
    }
    public byte[] GhostByteData {
        get { return ghostByteData; }
        set { ghostByteData = value; }
    }
    void Awake() {
        ParseObject.RegisterSubclass<ParseGhost>();
    }
}
