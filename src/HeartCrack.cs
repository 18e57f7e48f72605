using System.Collections;
using UnityEngine;

/// <summary>
/// The crack that flashes over a narwhal's heart when it is pierced, tinted with the player's
/// heart colour. Play shows the crack sprites for _ShowTime seconds.
/// </summary>
public class HeartCrack : MonoBehaviour
{
	[SerializeField]
	private tk2dSprite[] _CrackSprites = new tk2dSprite[0];
	[SerializeField]
	private float _ShowTime = 0.5f;

	public void SetHeartColor(Color color)
	{
		foreach (tk2dSprite sprite in _CrackSprites)
		{
			sprite.color = color;
		}
	}

	public void Play()
	{
		StopAllCoroutines();
		StartCoroutine(ShowCrack());
	}

	private IEnumerator ShowCrack()
	{
		SetCrackVisible(true);
		yield return new WaitForSeconds(_ShowTime);
		SetCrackVisible(false);
	}

	private void SetCrackVisible(bool isVisible)
	{
		foreach (tk2dSprite sprite in _CrackSprites)
		{
			sprite.gameObject.SetActive(isVisible);
		}
	}
}
