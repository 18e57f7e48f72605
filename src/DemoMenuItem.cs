using UnityEngine;

/// <summary>
/// Locks a menu entry out in game versions not listed in its allowed flags.
/// </summary>
public class DemoMenuItem : MonoBehaviour {
  [SerializeField]
  private bool _LockOnStart;
  
  [SerializeField]
  private UIWidget _LockIcon;
  
  /// <summary>
  /// A flags field, so one item can allow several versions at once.
  /// </summary>
  [EnumFlags, SerializeField]
  public VersionType _AllowedGameVersions = VersionType.Full;
  
  public VersionType AllowedGameVersions {
    get {
      return _AllowedGameVersions;
    }
    // Assigning the versions disables the item at once when the current version is not allowed;
    // allowing it again does not re-enable it.
    set {
      _AllowedGameVersions = value;
      
      // If the value has changed, 
      // and if item is invalid, notify the MenuItem.
      bool isAllowed = DemoManager.IsItemAllowedInCurrentGameType( _AllowedGameVersions );
      if (!isAllowed) {
        Disable();
      }
      
      SetLockIconState(!isAllowed);
    }
  }
	
  /// <summary>
  /// Only the lock icon is updated here; the item is not disabled.
  /// </summary>
  private void Awake() {
    if (_LockOnStart) {
      SetLockIconState(!DemoManager.IsItemAllowedInCurrentGameType(AllowedGameVersions));
    }
  }
  
  public void Disable() {
    TryResetPaintStroke();
    
    // Children that don't handle DisableMenuItem are skipped without error.
    BroadcastMessage("DisableMenuItem", SendMessageOptions.DontRequireReceiver);
  }
  
  // Disabled item is here to notify child Components of the state.
  // If the item has a Paintstroke, perform specific logic to set the 
  // normal state to Grey.
  private void TryResetPaintStroke() {
    PaintStroke paintstroke = GetComponentInChildren<PaintStroke>();
    if (paintstroke != null) {
      paintstroke.SetTintColor(new Color(.2f, .2f, .2f), Color.red);
    }
  }
  
  // Script check for if somone is trying to highlight an item.
  public bool IsSelectable() {
    return DemoManager.IsItemAllowedInCurrentGameType(AllowedGameVersions);
  }
  
  public void SetLockIconState(bool isEnabled) {
    if (_LockIcon == null) {
      return;
    }
    
    _LockIcon.gameObject.SetActive(isEnabled);
  }
}
