// Stand-in for the Unity-side Steam glue the game calls (gaps.md calls it glue over ManagedSteam; it may be the
// game's own): Steamworks.SteamInterface, the running Steam client; SteamUser, the signed-in user's id and the
// nicknames of users; SteamUserInfo, what SteamUser.GetThisUser() returns. The client starts on first use, from
// settings read then (host-facing, environment variables):
//   STEAM_RUNNING     "0" or "false": Steam isn't running, SteamInterface is null (default: running)
//   STEAM_USER_ID     the signed-in user's 64-bit Steam id (default 76561197960266728)
//   STEAM_USER_NAME   the user's nickname (default "Player")
//   STEAM_FRIENDS     the friends list, "id:name,id:name" (default: no friends)
// Host-facing: Steamworks.Shutdown() stops the client (queued callbacks are dropped); the next use starts it afresh.
using System;
using System.Collections.Generic;
using System.Globalization;
using ManagedSteam;
using ManagedSteam.SteamTypes;
using UnityEngine;

public class Steamworks : MonoBehaviour
{
    private static Steam steam;
    private static bool started;

    public static Steam SteamInterface
    {
        get
        {
            if (!started)
            {
                started = true;
                steam = StartFromSettings();
            }
            return steam;
        }
    }

    public static void Shutdown()
    {
        if (steam != null)
            steam.Shutdown();
        steam = null;
        started = false;
    }

    private static Steam StartFromSettings()
    {
        string running = Environment.GetEnvironmentVariable("STEAM_RUNNING");
        if (running == "0" || string.Equals(running, "false", StringComparison.OrdinalIgnoreCase))
            return null;
        ulong id;
        if (!ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_USER_ID"), NumberStyles.None, CultureInfo.InvariantCulture, out id) || id == 0)
            id = 76561197960266728UL;
        string name = Environment.GetEnvironmentVariable("STEAM_USER_NAME");
        Dictionary<ulong, string> friends = new Dictionary<ulong, string>();
        foreach (string friend in (Environment.GetEnvironmentVariable("STEAM_FRIENDS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = friend.Split(':', 2);
            ulong friendId;
            if (!ulong.TryParse(parts[0].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out friendId))
                Debug.LogWarning("STEAM_FRIENDS: ignoring \"" + friend + "\"");
            else if (friendId != id)
                friends[friendId] = parts.Length > 1 ? parts[1].Trim() : parts[0].Trim();
        }
        return new Steam(id, string.IsNullOrEmpty(name) ? "Player" : name, friends);
    }
}

public class SteamUserInfo
{
    private readonly SteamID id;

    internal SteamUserInfo(SteamID id) { this.id = id; }

    public SteamID GetSteamID() { return id; }
}

// Without a running client there is no user: id 0, GetThisUser() null, and empty nicknames.
public static class SteamUser
{
    public static ulong GetThisUserID()
    {
        Steam client = Steamworks.SteamInterface;
        return client == null ? 0 : client.UserId;
    }

    public static SteamUserInfo GetThisUser()
    {
        Steam client = Steamworks.SteamInterface;
        return client == null ? null : new SteamUserInfo(new SteamID(client.UserId));
    }

    public static string GetUserNickname(SteamID id)
    {
        Steam client = Steamworks.SteamInterface;
        return client == null ? string.Empty : client.NicknameOf(id.AsUInt64);
    }
}
