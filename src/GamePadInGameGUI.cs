/*
 * Initializes its serialized layout and makes it the current layout.
 */
using UnityEngine;


public class GamePadInGameGUI : BaseInGameGUI 
{

	[SerializeField] private IngameGUILayout _Layout;

	public override void Initialize ()
	{
		_Layout.Initialize();
		_CurrentLayout = _Layout;
	}
}
