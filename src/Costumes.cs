/*
 * Builds the selectable head and body costume lists once in Awake and lets callers step through
 * them. Awake sorts each serialized list by title and tags each entry with its part type. It puts
 * a generated "None" entry first in heads and bodies, appends riders to bodies, and removes
 * entries not allowed on the current platform. GetCostumeData copies the chosen list into a linked
 * list and steps one entry left or right with wraparound.
 */
using System.Collections.Generic;
using System;

public class Costumes : SingletonBase<Costumes> {
	[UnityEngine.SerializeField]
	private List<CostumeData> heads;
	[UnityEngine.SerializeField]
	private List<CostumeData> bodies;
    [UnityEngine.SerializeField]
    private List<CostumeData> _Riders;

    [UnityEngine.SerializeField]
    private CostumeData _AICostume;

	public List<CostumeData> Heads { get { return this.heads; } }
	public List<CostumeData> Bodies { get { return this.bodies; } }

	/// <summary>
	/// The order of steps matters. Sorting before the inserts keeps "None" at index 0. Tagging
	/// riders before appending them lets them keep the Rider type inside the body list.
	/// </summary>
	private void Awake () {
		SortCostumeList (this.heads);
		SortCostumeList (this.bodies);
        SortCostumeList(this._Riders);
        
        SetCostumeDataType(this.heads, CostumePartType.Head);
		SetCostumeDataType(this.bodies, CostumePartType.Body);
        SetCostumeDataType(this._Riders, CostumePartType.Rider);
        
		this.heads.Insert(0, GetDefaultCostumeData(CostumePartType.Head));
		this.bodies.Insert(0, GetDefaultCostumeData(CostumePartType.Body));

        this.bodies.AddRange(_Riders);

        this._AICostume.CostumeType = CostumePartType.Head;

        RemovePlatformCostumes(this.heads);
        RemovePlatformCostumes(this.bodies);
	}

    private void RemovePlatformCostumes(List<CostumeData> costumes) {
        costumes.RemoveAll(costume => !PlatformController.IsItemOnPlatform(costume.AllowedPlatforms));
    }

	public static CostumeData GetDefaultCostumeData(CostumePartType type) {
		return new CostumeData ("None", string.Empty, type);
	}

	private void SetCostumeDataType(IList<CostumeData> costumeData, CostumePartType costumeType) {

		foreach (CostumeData data in costumeData) {
			data.CostumeType = costumeType;
		}
	}

	private void SortCostumeList(List<CostumeData> costumes) {
		costumes.Sort (delegate(CostumeData a, CostumeData b) {
			// An ordinal comparison orders titles by character code, so uppercase titles sort
			// before lowercase ones whatever the culture.
			return string.Compare(a.Title, b.Title, StringComparison.Ordinal);
		});
	}

	public static bool GetCostumeData(CostumePartType costumeType, PlayerSettingsItemDirection direction, ref CostumeData costumeData){

		var costumeDataList = GetCostumeItems (costumeType);

        // Find uses the type's equality, which by default compares references, so only an instance
        // from the list will match; any other (a default "None") steps from the first entry.
        LinkedListNode<CostumeData> costumeDataNode = costumeDataList.Find(costumeData) ?? costumeDataList.First;

        // An entry with no sprite, such as "None", is swapped for the first entry. The node was
        // already found above, so the step still starts from the original entry's position.
        if (costumeData != null && string.IsNullOrEmpty(costumeData.Sprite)) {
            costumeData = costumeDataList.First.Value;
        }

            if (costumeData == null) {
			costumeData = costumeDataList.First.Value;
		} else {

			// Example with heads [None, A, B] and A selected: Right gives B and Left gives None.
			// From B, Right wraps to None. Any other direction keeps the value set above.
			switch (direction) {
                case PlayerSettingsItemDirection.Left:
                    costumeData = costumeDataNode.PreviousOrLast().Value;
					break;
				case PlayerSettingsItemDirection.Right:
                    costumeData = costumeDataNode.NextOrFirst().Value;
					break;
			}
		}

		return true;
	}

	/// <summary>
	/// Each call builds a new linked list, so changing it does not touch the stored lists. Unknown
	/// types fall back to bodies. The riders list read here is never filtered by platform.
	/// </summary>
	private static LinkedList<CostumeData> GetCostumeItems(CostumePartType costumeType) {

		List<CostumeData> sourceList;
		switch (costumeType) {
		case CostumePartType.Body:
			sourceList = Costumes.Instance.Bodies;
			break;
		case CostumePartType.Head:
			sourceList = Costumes.Instance.Heads;
			break;
        case CostumePartType.Rider:
                sourceList = Costumes.Instance._Riders;
                break;
        default:
			sourceList = Costumes.Instance.Bodies;
			break;
		}

		return new LinkedList<CostumeData>(sourceList);
	}

    public static CostumeData GetAICostume() {
        return Instance._AICostume;
    }
}

[Serializable]
public class CostumeData {
	public string Title;
	public string Sprite;
	public bool AllowCostumeTint;
    [EnumFlags]public VersionType AllowedGameVersions = VersionType.Full;
    [EnumFlags]public CustomRuntimePlatforms AllowedPlatforms = CustomRuntimePlatforms.Standalone | CustomRuntimePlatforms.PS3 | CustomRuntimePlatforms.PS4 | CustomRuntimePlatforms.Wii | CustomRuntimePlatforms.XBox | CustomRuntimePlatforms.Web;
    
	public CostumeData() { }
	
    /// <summary>
    /// Used for the generated "None" entries. Unlike the field default, it allows Full, Demo and
    /// Kiosk, while AllowedPlatforms keeps its field default.
    /// </summary>
    public CostumeData (string title, string sprite, CostumePartType costumeType) {
		this.Title = title;
		this.Sprite = sprite;
		this.CostumeType = costumeType;
        this.AllowedGameVersions = VersionType.Full | VersionType.Demo | VersionType.Kiosk;
	}

	/// <summary>
	/// Unity's serializer does not store this auto-property, so it is only set at runtime by Awake
	/// or this constructor.
	/// </summary>
	public CostumePartType CostumeType { get; set; }

	public override string ToString () {
		return "Title: " + this.Title + ", Sprite: " + this.Sprite;
	}
}
