/// <summary>
/// Narwhal, tusk or tusk tip, numbered 0 to 2 in declaration order.
/// </summary>
public enum HeartDropTriggerCondition
{
    Narwhal,
    Tusk,
    TuskTip
}
