/*
 * Activates the target Animation's object and plays the configured clip when OnItemTriggered runs;
 * with no target it does nothing.
 */
using UnityEngine;

public class ButtonAnimationTrigger : MonoBehaviour {
  [SerializeField]
  private Animation _Target;
  
  [SerializeField]
  private string _ClipName;
  
  private void OnItemTriggered() {
    if (_Target == null) {
      return;
    }
    
    NGUITools.SetActive(_Target.gameObject, true);
    _Target.Play(_ClipName);
  }
}
