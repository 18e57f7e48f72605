using UnityEngine;
#if !UNITY_IPHONE && !UNITY_ANDROID
#endif
using Parse;
using Starwhal.Data.Highscore;

public class ParseExtraInitialize : MonoBehaviour 
{


}
