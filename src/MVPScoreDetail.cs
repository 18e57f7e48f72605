/*
 * Argument type carrying the MVP colors, paired with a detail row that shows one sprite per color.
 */
using System;
using UnityEngine;

public class MVPDetailArgs : BaseScoreDetailArgs
{
	Color[] _MVPColors;
	public MVPDetailArgs(Color[] mvpColors)
	{
		_MVPColors = mvpColors;
	}

	public Color[] MVPColors { get { return _MVPColors; } }
}

[Serializable]
public class MVPScoreDetail : ScoreScreenDetail
{
	[SerializeField] protected UISprite[] _MVPSprites = null;

	/// <summary>
	/// With 3 sprites and 2 colors, the first two are shown and tinted and the third is hidden;
	/// extra colors are ignored. The argument must be an MVPDetailArgs.
	/// </summary>
	public override void SetValues (BaseScoreDetailArgs args)
	{
		var mvpArgs = args as MVPDetailArgs;
		for (int i = 0; i < _MVPSprites.Length; i++) {
			if (i < mvpArgs.MVPColors.Length) {
				_MVPSprites[i].gameObject.SetActive(true);
				_MVPSprites[i].color = mvpArgs.MVPColors[i];
			} else {
				_MVPSprites[i].gameObject.SetActive(false);
			}
		}
	}
}
