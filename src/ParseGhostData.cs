/*
 * Parse object of class GhostsData holding a Name and a raw byte array Data; ParseGhost reaches
 * these through its GhostData relation.
 */
using UnityEngine;
using Parse;

[ParseClassNameAttribute("GhostsData")]
public class ParseGhostData : ParseObject {

    [ParseFieldName("Name")]
    public string Name {
        get { return GetProperty<string>("Name"); }
        set { SetProperty<string>(value, "Name"); }
    }

    [ParseFieldName("Data")]
    public byte[] Data {
        get { return GetProperty<byte[]>("Data"); }
        set { SetProperty<byte[]>(value, "Data"); }
    }
    void Awake() {
        ParseObject.RegisterSubclass<ParseGhostData>();
    }

}
