/*
 * Holds every match type found among its children, active or not, keyed by its serialized match
 * type, and ticks the current one each frame until it is done. The static helpers forward suspend,
 * resume, quit and reset to the current match type and do nothing when none is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MatchTypeController : MonoBehaviour
{
    public static MatchTypeBase CurrentMatchType { get; private set; }

    private static Dictionary<MatchType, MatchTypeBase> _VersusMatchTypes;

    void Start()
    {
        MatchTypeBase[] matchTypes = GetComponentsInChildren<MatchTypeBase>(true);

        // ToDictionary throws if two children share a match type.
        _VersusMatchTypes = matchTypes.ToDictionary(matchType => matchType.VersusMatchType);
    }

    void Update()
    {
        if (CurrentMatchType != null && !CurrentMatchType.IsDone)
        {
            CurrentMatchType.Tick();
        }
    }

    public static void ChangeMatchType(MatchType matchType)
    {
        // Requires Start to have run and the type to exist; otherwise the lookup throws.
        CurrentMatchType = _VersusMatchTypes[matchType];
        MatchOptions.CurrentMatchType = matchType;
    }

	public static void SuspendCurrentMatch()
	{
		if (CurrentMatchType == null)
		{
			return;
		}

		CurrentMatchType.Suspend();
	}

	public static void ResumeCurrentMatch()
	{
		if (CurrentMatchType == null)
		{
			return;
		}

		CurrentMatchType.Resume();
	}
    
	public static void QuitCurrentMatch()
	{
		if (CurrentMatchType == null)
		{
			return;
		}

		CurrentMatchType.MatchQuit();
	}

	public static void ResetCurrentmatch()
	{
		if (CurrentMatchType == null)
		{
			return;
		}

		CurrentMatchType.Reset();
	}

    public static bool IsCurrentMatchType(MatchType matchType)
    {
        if (CurrentMatchType == null)
        {
            return false;
        }

        return CurrentMatchType.VersusMatchType == matchType;
    }
}
