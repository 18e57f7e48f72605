using UnityEngine;

/// <summary>
/// Base for in-game HUDs; subclasses must set _CurrentLayout in Initialize before any other member
/// is used.
/// </summary>
public abstract class BaseInGameGUI : MonoBehaviour 
{

	protected IngameGUILayout _CurrentLayout;

	public void UpdateRoundWins()
	{
		_CurrentLayout.UpdateRoundWins();
	}

	public virtual void Show()
	{
		StopAllCoroutines();
		gameObject.SetActive(true);
		_CurrentLayout.Show();
	}
	
	public void Hide()
	{
		_CurrentLayout.Reset();
		// The layout resets at once but the object is disabled 0.5s later (unless Show comes
		// first), while ForceHide disables it straight away.
		StartCoroutine(DelayHide());
	}
	
	public void Reset()
	{
		Setup();
		_CurrentLayout.Reset();
	}
	
	public void ForceHide()
	{
		gameObject.SetActive(false);
	}
	
	protected virtual void Setup()
	{
	}
	
	private System.Collections.IEnumerator DelayHide()
	{
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	public abstract void Initialize();
	
	public PlayerGUI GetPlayerGUI(int index)
	{
		PlayerGUI[] PGUIs = _CurrentLayout.PlayerGUIs;
		// Returns null when the index is past the layout's player GUIs.
		if( index < PGUIs.Length )
			return PGUIs[index];
		else
			return null;
	}
}
