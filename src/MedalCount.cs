/// <summary>
/// How many levels have each medal as their best.
/// </summary>
public class MedalCount
{
    public int Bronze;
    public int Silver;
    public int Gold;
    public int Platinum;

    public override string ToString()
    {
        return "Bronze: " + Bronze + ", Silver: " + Silver + ", Gold: " + Gold + ", Platinum: " + Platinum;
    }
}
