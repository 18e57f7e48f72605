/*
 * Keeps a boolean mirrored on an optional UIToggle; the value is read on Start, then flipped and
 * written back on each trigger before the base handling runs.
 */
using UnityEngine;

public class CheckBoxMenuItem : MenuItemBase {
  private UIToggle checkbox;
  
  protected bool currentState;
  
  private void Start() {
    checkbox = GetComponent<UIToggle>();
    if (checkbox != null) {
      currentState = checkbox.value;
    }
    
    Initialize();
  }
  
  public override void ItemTriggered() {
    currentState = !currentState;
    if (checkbox != null) {
      checkbox.value = currentState;
    }
    
    base.ItemTriggered();
  }
}
