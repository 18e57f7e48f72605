using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ChallengeMedal : MonoBehaviour {
	// Current Sprite that will hold the Medal shape.
	[SerializeField]
	protected UISprite _MedalSprite;

	// Sprite files for the different Medal colors based on the time completed.
	protected Dictionary<MedalType, string> _MedalNames = new Dictionary<MedalType, string>();
  
	/// <summary>
	/// Subclasses supply their own sprite table through SetupMedalSprites, which runs before any
	/// SetMedalType.
	/// </summary>
	private void Awake() {   
    _MedalNames = SetupMedalSprites();
    
		// Do not know if this is really necessary. Can still reference the Sprite here in the editor!
    if (_MedalSprite == null) {
      _MedalSprite = GetComponent<UISprite>();
    }
	}
  
  protected virtual Dictionary<MedalType, string> SetupMedalSprites() {
    return new Dictionary<MedalType, string>() {
      { MedalType.platinum, "gui_medal_platinum_25" },
      { MedalType.gold, "gui_medal_gold_25" },
      { MedalType.silver, "gui_medal_silver_25" },
      { MedalType.bronze, "gui_medal_bronze_25" },
      { MedalType.none, "gui_medal_none_25" }
    };
  }
  
	/// <summary>
	/// Throws if the medal type has no entry in the sprite table.
	/// </summary>
	public virtual void SetMedalType(MedalType medalType) {
		_MedalSprite.spriteName = GetSpriteName(medalType);
	}
  
  protected string GetSpriteName(MedalType medalType) {
    return _MedalNames[medalType];
  }
}
