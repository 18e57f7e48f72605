using UnityEngine;
#if !UNITY_IPHONE && !UNITY_ANDROID
#endif
using Parse;

public class ParseExtraInitialize : MonoBehaviour 
{


}
