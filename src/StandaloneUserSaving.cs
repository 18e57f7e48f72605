/*
 * Keeps the PlayerPrefs settings of its base class but routes ghosts through ParseGhostManager.
 * SaveGhost uploads under the level's system name and ignores newSave.
 */
using System.Collections.Generic;
using System.Linq;
using Parse;

public class StandaloneUserSaving : PlayerPrefsSaving
{
    public override List<GhostData> LoadGhost(int levelID)
    {
        List<GhostData> ghosts = new List<GhostData>();
        if (DoesParseHaveGhosts())
        {
            foreach(ParseGhost serverGhost in ParseGhostManager.ServerGhosts.Where(data => data.GhostData != null))
            {
                // Every returned ghost is stamped with the requested levelID. The Me type is then
                // replaced by the server ghost's own type.
                GhostData newGhostData = new GhostData(levelID, serverGhost.GhostByteData, GhostType.Me);
                newGhostData.userID = serverGhost.SteamID;
                newGhostData.ghostType = serverGhost.GhostType;
                ghosts.Add(newGhostData);
            }
        }
        return ghosts;
    }

    private static bool DoesParseHaveGhosts()
    {
        // Gives ghosts only when Steamworks has an interface and the server ghost list is
        // non-empty. Otherwise LoadGhost returns an empty list.
        return Steamworks.SteamInterface != null && ParseGhostManager.ServerGhosts != null && ParseGhostManager.ServerGhosts.Count > 0;
    }

    public override void SaveGhost(int levelID, byte[] ghostData, SaveData newSave = null)
    {
        ParseGhostManager.SaveGhost(ChallengeLevelManager.GetLevelFromID(levelID).systemName, ghostData);
    }
}
