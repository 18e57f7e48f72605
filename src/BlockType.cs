/// <summary>
/// Lists the block shapes: a plain block and two rounded variants.
/// </summary>
public enum BlockType
{
    Block,
    RoundedCorner,
    RoundedNub
}
