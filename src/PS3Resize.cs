/*
 * In Awake, divides the attached sprite's pixels-per-meter by DivideByAmount and rebuilds it; with
 * 2, a value of 100 becomes 50.
 */
using UnityEngine;

public class PS3Resize : MonoBehaviour 
{
	public float DivideByAmount = 2f;

	private void Awake()
	{
		tk2dSpriteFromTexture sp = GetComponent<tk2dSpriteFromTexture>();
		if (sp != null)
		{
			sp.spriteCollectionSize.pixelsPerMeter /= DivideByAmount;
			sp.ForceBuild();
		}
	}
}
