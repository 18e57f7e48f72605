using UnityEngine;
using ManagedSteam.SteamTypes;

/// <summary>
/// The user of the platform's user service: Steam on Standalone, PSN on PS4, Xbox Live on Xbox One.
/// Other platforms have none: never signed in, never online, and an empty name for any ID.
/// </summary>
public static class StarwhalUser {
    public static bool IsSignedIn { get {
        switch (PlatformController.GetCurrentPlatform()) {
            case CustomRuntimePlatforms.Standalone: return Steamworks.SteamInterface != null;
            case CustomRuntimePlatforms.PS4: return Sony.NP.User.IsSignedIn;
            case CustomRuntimePlatforms.XBox: return Users.UsersManager.FindUserById(XboxOnePrep.ActiveUserID) != null;
            default: return false;
        }
    } }

    public static bool IsOnline () {
        switch (PlatformController.GetCurrentPlatform()) {
            case CustomRuntimePlatforms.PS4: return IsSignedIn && NPPrep.IsConnected;
            case CustomRuntimePlatforms.XBox: return IsSignedIn && XboxOnePrep.OnlineState == ConsoleUtils.XboxOneOnlineState.Online;
            default: return IsSignedIn;
        }
    }

    public static string GetUsername(ulong userID) {
        if (PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.Standalone)
            return SteamUser.GetUserNickname(new SteamID(userID));
        return string.Empty;
    }
}
