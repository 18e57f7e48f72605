using UnityEngine;



/// <summary>
/// Uses the base completion rules unchanged.
/// </summary>
public class MatchTypeUFO : MatchTypeBase {

    public override bool IsComplete()
    {
        return base.IsComplete();
    }
} // END CLASS: MatchTypeUFO
