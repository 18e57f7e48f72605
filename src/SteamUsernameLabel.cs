/*
 * Shows a Steam user's nickname in the attached UILabel for a stored 64-bit ID. Setting SteamID or
 * calling SetID stores the ID and refreshes the text, and an ID of 0 leaves the label unchanged.
 */
using UnityEngine;

using ManagedSteam.SteamTypes;

[RequireComponent(typeof(UILabel))]
public class SteamUsernameLabel : MonoBehaviour
{    
    [SerializeField]
    ulong steamID;
    
    UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();

        if(steamID != 0)
            SetLabel();
    }

    public ulong SteamID
    {
        get{ return steamID; }
        set
        {
            SetID(value);
        }
    }

    void SetLabel()
    {
        if(steamID != 0)
            label.text = SteamUser.GetUserNickname(new SteamID(steamID));
    }

    public void SetID(ulong inID)
    {
        steamID = inID;
        SetLabel();
    }
}
