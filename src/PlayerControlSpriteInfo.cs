/// <summary>
/// Pairs a control type with the prompt sprite name PlayerControlTypeSprite looks up.
/// </summary>
[System.Serializable]
public class PlayerControlSpriteInfo
{
    public AssignedControlType ControlType;
    public string SpriteName;
}
