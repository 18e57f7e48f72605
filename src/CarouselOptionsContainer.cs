using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades a group of carousel options in and out as one widget and remembers which item was selected
/// between showings.
/// </summary>
public class CarouselOptionsContainer : MonoBehaviour {
  private UIWidget _WidgetContainer;
  
  [SerializeField]
  protected List<MenuItemBase> _OptionItems = new List<MenuItemBase>();

  protected MenuItemBase _CurrentSelectedItem;
  protected BaseMenuScreen _BaseScreen;
  protected CarouselSceneObject _ParentIcon;
  
  /// <summary>
  /// The first serialized option is the default selection until the linker or a later Hide replaces
  /// it.
  /// </summary>
  private void Awake() {
    _WidgetContainer = GetComponent<UIWidget>();
    _BaseScreen = NGUITools.FindInParents<BaseMenuScreen>(gameObject);
 		
    if (_OptionItems != null && _OptionItems.Count > 0) {
      _CurrentSelectedItem = _OptionItems[0];
    }
  }
  
  /// <summary>
  /// Order matters: highlights are cleared and the stored selection handed to the screen before the
  /// fade starts and the linker supplies its first item.
  /// </summary>
  public virtual void Show() {
    ResetPreviousItems();
    
    _BaseScreen.SelectedMenuItem = _CurrentSelectedItem;
    
    gameObject.SetActive(true);
    
    TweenAlpha(0, 1);

    SetupOptionSelectors();
    GetFirstItemFromLinker();
  }
  
  protected void GetFirstItemFromLinker() {
    MenuItemLinker linker = GetComponent<MenuItemLinker>();
    if (linker != null) {
      _CurrentSelectedItem = linker.GetFirstMenuItem();
    }
  }
  
  protected void ResetPreviousItems() {
    foreach (MenuItemBase item in _OptionItems) {
      if (item == null) {
        continue;
      }
      item.Unhighlight();
    }
  }
  
  private void SetupOptionSelectors() {
    foreach (MenuItemBase item in _OptionItems) {
      if (item == null) {
        continue;
      }
      HorizontalComboSelector selector = item.GetComponentInChildren<HorizontalComboSelector>();
      if (selector == null) {
        continue;
      }
      
      selector.Show();
    }
  }
  
  public void SetParentIcon(CarouselSceneObject parentIcon) {
    _ParentIcon = parentIcon;
  }
  
  /// <summary>
  /// Saves the screen's current selection so the next Show restores it.
  /// </summary>
  public virtual void Hide() {
    _CurrentSelectedItem = _BaseScreen.SelectedMenuItem;
		
    TweenAlpha(1, 0);
  }
  
  /// <summary>
  /// Sets alpha straight to zero without a tween, so no completion callback reaches the parent
  /// icon.
  /// </summary>
  public void ForceHide() {    
    SetWidgetAlphaValue(0);
  }
  
  private void TweenAlpha(float from, float to) {
    StartCoroutine(DelayTweenAlpha(from, to));
  }
  
  /// <summary>
  /// Stopping the named tween just before starting one keeps a Show and a Hide from fighting over
  /// alpha when called back to back.
  /// </summary>
  private IEnumerator DelayTweenAlpha(float from, float to) {
    // Needed to make sure that the _CurrentSelectedItem has the correct nextitem value before we access it in the show function.
    yield return new WaitForEndOfFrame();
    
    iTween.StopByName(gameObject, "CarouselTweenAlpha");
    
    // A 0.3 second fade; the update callback drives the widget alpha and completion tells the
    // parent icon it has stopped animating.
    iTween.ValueTo(gameObject, iTween.Hash(
      "from", from,
      "to", to,
      "name", "CarouselTweenAlpha",
      "time", .3f,
      "easetype", iTween.EaseType.easeInOutQuad,
      "onupdate", "TweenAlphaUpdate",
      "oncomplete", "TweenAlphaCompleted"));
  }
  
  private void TweenAlphaUpdate(float alphaValue) {
    SetWidgetAlphaValue(alphaValue);
  }
  
  /// <summary>
  /// Requires SetParentIcon to have been called before any fade finishes.
  /// </summary>
  private void TweenAlphaCompleted() {
    _ParentIcon.SetParentIsAnimatingState(false);
  }
  
  private void SetWidgetAlphaValue(float alphaValue) {
    if (_WidgetContainer == null) {
      return;
    }
    
    _WidgetContainer.alpha = alphaValue;
  }
  
  /// <summary>
  /// Stops any running or pending fade so it cannot raise alpha again after the forced hide.
  /// </summary>
  public virtual void Reset() {
    ForceHide();
    
    StopAllCoroutines();
    iTween.StopByName(gameObject, "CarouselTweenAlpha");
  }
}
