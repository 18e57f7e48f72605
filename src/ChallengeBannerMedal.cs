/*
 * Extends the medal display for the results banner. Setting a medal type swaps the sprite through
 * the base class, writes a localized label chosen from a per-type key table, and replays a slam
 * animation. The slam stops any running tween and resets scale to one, waits for the end of the
 * frame, then scales from 2.5 down to normal over 0.3 seconds. When it completes, it plays the
 * award sound and shakes the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Medal being displayed in the banner text.
public class ChallengeBannerMedal : ChallengeMedal {
  [SerializeField]
  private UIWidget _MedalWidget;
  
  [SerializeField]
  private UILabel _BannerLabel;
  
  private Dictionary<MedalType, string> _LabelValues;
  
  /// <summary>
  /// The table has a localization key for each of the five MedalType values, and a type outside it
  /// makes SetLabelValue throw a KeyNotFoundException.
  /// </summary>
  public ChallengeBannerMedal() {
    _LabelValues = new Dictionary<MedalType, string>() {
      { MedalType.platinum, "Challenge_Results_Medal_Gnarly" },
      { MedalType.gold, "Challenge_Results_Medal_Righteous" },
      { MedalType.silver, "Challenge_Results_Medal_Radical" },
      { MedalType.bronze, "Challenge_Results_Medal_Tubular" },
      { MedalType.none, "Challenge_Results_Medal_TooBad" }
    };
  }
  
  protected override Dictionary<MedalType, string> SetupMedalSprites() {
    return new Dictionary<MedalType, string>() {
      { MedalType.platinum, "gui_medal_platinum_25" },
      { MedalType.gold, "gui_medal_gold_25" },
      { MedalType.silver, "gui_medal_silver_25" },
      { MedalType.bronze, "gui_medal_bronze_25" },
      { MedalType.none, "gui_medal_none_25" }
    };
  }
  
  public override void SetMedalType(MedalType medalType) {
    base.SetMedalType(medalType);
      
    SetLabelValue(medalType);
    TweenMedal();
  }
  
  private void SetLabelValue(MedalType medalType) {
    string labelKey = _LabelValues[medalType];
    _BannerLabel.text = Localization.Get(labelKey);
  }
  
  private void TweenMedal() {
    // Stopping the tween and restoring scale first means a repeated SetMedalType never starts a
    // new slam from a scale that is still enlarged.
    iTween.Stop(_MedalWidget.gameObject);
    _MedalWidget.transform.localScale = Vector3.one;
    
    StartCoroutine(DelayedScale());
  }
  
  private IEnumerator DelayedScale() {
    // Delay the start of the scale to new frame so initial sprite can be updated?
    yield return new WaitForEndOfFrame();
    
    iTween.ScaleFrom(_MedalWidget.gameObject, iTween.Hash(
      "scale", new Vector3(2.5f, 2.5f, 2.5f),
      "time", 0.3f,
      "easetype", iTween.EaseType.easeOutElastic,
      "oncomplete", "SlamMedalComplete"));
  }
  
  private void SlamMedalComplete() {
    SingletonBase<SFXManager>.Instance.PlaySound("SFX_MedalAwarded");
    SingletonBase<CameraController>.Instance.ShakeUI();
  }
}
