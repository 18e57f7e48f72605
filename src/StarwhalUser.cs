using UnityEngine;

/// <summary>
/// Every member returns a fixed value: never signed in, never online, and an empty name for any ID.
/// </summary>
public static class StarwhalUser {
    public static bool IsSignedIn { get { return false; } }

    public static bool IsOnline () {
        return false;
    }

    public static string GetUsername(ulong userID) {
        return string.Empty;
    }
}
