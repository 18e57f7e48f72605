using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchTypeBall : MatchTypeBase
{
    public override void OnLoadedMatch()
    {
		base.OnLoadedMatch();

        // Waits for the end of the frame so hearts turned on during loading are off afterwards.
        StartCoroutine("WaitToDisableHearts");
    }
	
	IEnumerator WaitToDisableHearts()
	{
		yield return new WaitForEndOfFrame();
		// The players spawned at that end of frame set up their hearts in their Start, a frame later.
		yield return null;
		
		PlayerManager.DisableAllHearts();
	}

    public override bool OnHeartTargetHit(Player other, Player heartTarget)
    {
        if (!base.OnHeartTargetHit(other, heartTarget))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// This mode gives no ranking; the result is always empty.
    /// </summary>
    public override Dictionary<int, int> ReportRanking()
    {
        return new Dictionary<int, int>();
    }
}
