/*
 * Highlights the menu item for the current leaderboard view and sets the navigation button sprites
 * to the first active controller's type. Awake maps each of the three view types to its item, and
 * a view change unhighlights the previous item before highlighting the new one.
 */
using UnityEngine;

using System.Collections.Generic;

public class LeaderboardNavigation : MonoBehaviour
{
	[SerializeField]
	private MenuItemBase _FriendsItem;
	[SerializeField]
	private MenuItemBase _MyScoresItem;
	[SerializeField]
	private MenuItemBase _TopItem;
	[SerializeField]
	private PlayerControlTypeSprite[] _NavigationButtons;

	private Dictionary< LeaderboardViewType, MenuItemBase > _LeaderboardItems;
	private MenuItemBase _CurrentItem;
	
	void Awake()
	{
		_LeaderboardItems = new Dictionary<LeaderboardViewType, MenuItemBase> 
		{
			{ LeaderboardViewType.Friends, _FriendsItem },
			{ LeaderboardViewType.GlobalPersonalRank, _MyScoresItem },
			{ LeaderboardViewType.GlobalTop, _TopItem }
		};
	}

	public void LeaderboardViewChanged(LeaderboardViewType leaderboardView)
	{
		if(_CurrentItem != null)
		{
			_CurrentItem.Unhighlight();
		} 
		
		// A view type not mapped in Awake makes the dictionary indexer throw KeyNotFoundException.
		_CurrentItem = _LeaderboardItems[leaderboardView];
		_CurrentItem.Highlight();
	}

	public void Show()
	{
		AssignedControlType controllerType = PlayerControlManager.ActivePlayerControls[0].ControllerType;
	
		foreach(PlayerControlTypeSprite navigation in _NavigationButtons)
		{
			navigation.SetSpriteType(controllerType);	
		}
	}
}
