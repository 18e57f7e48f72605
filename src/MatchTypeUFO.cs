/*
 * Loads the match normally, then spawns a UFO player through the spawner only when PlayerManager
 * has none yet.
 */
using UnityEngine;



public class MatchTypeUFO : MatchTypeBase {

    public override void OnLoadedMatch()
    {
        base.OnLoadedMatch();

        if (PlayerManager.UFOPlayer == null)
        {
            PlayerManager.PlayerSpawnerObj.SpawnUFO();
        }
    }

    public override bool IsComplete()
    {
        return base.IsComplete();
    }
} // END CLASS: MatchTypeUFO
