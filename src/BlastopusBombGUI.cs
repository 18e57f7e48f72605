/*
 * Shows a bomb power meter as a row of heart icons, along with a player's round wins. Start hooks
 * PowerChanged to the meter's event and collects the hearts once. SetActiveState either tweens the
 * panel in, refills the hearts and shows rounds, or resets the tween position before hiding.
 */
using System.Collections.Generic;

using UnityEngine;

public class BlastopusBombGUI : MonoBehaviour 
{
	[SerializeField]
	private PlayerRoundWins _RoundWins;
	[SerializeField]
	private BombPowerMeter _PowerMeter;
	
	private TweenInGameGUI _TweenGUI;
	private UIWidget _WidgetContainer;
	private List< HeartIcon > _Hearts = new List<HeartIcon>();
	
	private TweenInGameGUI TweenGUI
	{
		get
		{
			// Looks the component up on first use and reuses the stored reference after that.
			return _TweenGUI ?? (_TweenGUI = GetComponent< TweenInGameGUI >());
		}
	}

	// Use this for initialization
	void Start () 
	{
		_WidgetContainer = GetComponent< UIWidget >();
		_PowerMeter.PowerChanged += PowerChanged;
		_RoundWins.SetIndex(-1);
		GetHeartIcons();
	}
	
	public void SetActiveState(bool isActive)
	{
		if(isActive)
		{
			if(TweenGUI != null)
			{
				TweenGUI.Move();
			}
			
			// Showing the panel displays the meter's maximum, not its current value.
			PowerChanged(_PowerMeter.MaxPower);
			_RoundWins.TryShowRounds();

		} 
		else if(TweenGUI != null)
		{
			TweenGUI.SetStartingPosition();
		}

		gameObject.SetActive(isActive);
	}
	
	void PowerChanged( int powerAmount )
	{
		for( int i = 0; i < _Hearts.Count; i++ )
		{
			// Hearts below index powerAmount show and the rest hide; with 5 hearts and power 3,
			// hearts 0–2 show and 3–4 hide.
			if( i < powerAmount )
				_Hearts[i].Show();
			else
				_Hearts[i].Hide( false );
		}
	}
	
	void GetHeartIcons()
	{
		if(_Hearts.Count == 0)
		{
			// Not Sorting the list of icons could possibly lead to undesired behaviors.
			_Hearts.AddRange(GetComponentsInChildren<HeartIcon>( true ));
			_Hearts.Sort((a,b) => a.name.CompareTo(b.name));
		}
	}

	void SetWidgetAlpha(float alphaValue)
	{
		if(_WidgetContainer == null)
		{
			return;
		}
		
		_WidgetContainer.alpha = alphaValue;
	}
}
