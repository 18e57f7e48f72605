using UnityEngine;
#if !UNITY_IPHONE && !UNITY_ANDROID
#endif
using Parse;

public class ParseExtraInitialize : MonoBehaviour 
{
    void Awake()
    {
        ParseObject.RegisterSubclass<ParseGameVersion>();
        ParseObject.RegisterSubclass<ParseLevelVersion>();
        ParseObject.RegisterSubclass<ParseGhost>();
        ParseObject.RegisterSubclass<ParseGhostData>();
        ParseObject.RegisterSubclass<ParseHighScoreData>();
    }


}
