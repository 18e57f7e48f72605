/*
 * Sets a rank badge's main and tinted shadow sprites from the rank number, and plays a punch-scale
 * animation each time it is shown.
 */
using UnityEngine;
using System.Collections;

public class ScoreScreenRankSprite : MonoBehaviour
{
	[SerializeField]
	private UISprite	  _MainSprite;

	[SerializeField]
	private UISprite	  _ShadowSprite;

	public void SetRank( int rank, Color shadowColor )
	{
		// For example, rank 2 selects "gui_results_2" and the shadow "gui_results_2_shadow".
		string	rankSpriteName = "gui_results_" + rank;

		_MainSprite.spriteName = rankSpriteName;
		_ShadowSprite.spriteName = rankSpriteName + "_shadow";
		_ShadowSprite.color = shadowColor;
	}

	public void	Show()
	{
		gameObject.SetActive( true );
		StartCoroutine( ScaleSprite() );
	}

	public void	Hide()
	{
		gameObject.SetActive( false );
	}

	private IEnumerator	ScaleSprite()
	{
		// Stopping the named tween and resetting the scale keeps repeated Show calls from stacking
		// punches on a partly scaled sprite.
		iTween.StopByName( gameObject, "RankSpriteScale" );
		transform.localScale = Vector3.one;

		yield return new WaitForEndOfFrame();
		
		iTween.PunchScale( gameObject, iTween.Hash( "name", "RankSpriteScale",
													"amount", new Vector3( 1.5f, 1.5f, 1.5f ),
													"time", 0.75f ) );
	}
}
