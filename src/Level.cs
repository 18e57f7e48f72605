/*
 * Scene component describing one loaded level: spawn points, camera, UFO spawn, play and camera
 * bounds, timer container and grid size. Most of these are read-only views of inspector-set
 * fields. On Awake it reports itself to the LevelLoader singleton, which is how an additively
 * loaded scene signals that its half of the load is done. Show activates the level and tints its
 * grid sprites from the current background. Hide clears its points of interest and destroys the
 * whole object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Level : MonoBehaviour
{
	/// <summary>
	/// DO NOT USE WorldCategory INTERNALLY, ONLY FOR WORLD BACKGROUNDS AND ALLOWING/EXCLUDING BACKGROUNDS
	/// </summary>
	[SerializeField]
	private int worldCategory = 1;

	/// <summary>
	/// DO NOT USE IsItemOnPlatformOrDemo INTERNALLY, ONLY FOR ALLOWING/EXCLUDING LEVELS
	/// </summary>
	[SerializeField]
	private bool isEnabledInGame = true;

	[SerializeField]
	private Texture2D thumbnailImage;
    [SerializeField]
    private string title;

	[SerializeField]
	private GameObject[] spawnPositions;

	[SerializeField]
	[HideInInspector]
	public MatchType matchType;

	[SerializeField]
	private Camera staticCamera;

	[SerializeField]
	private Transform ufoSpawn;

    public RectangularBounds playableArea;
    public RectangularBounds cameraBoundary;

    public GameObject AINodeParent;

	[SerializeField]
	private LevelTimerContainer _TimerContainer;

	[SerializeField]
	private int gridSize = 1;

    public List<GameObject> PointsOfInterest;
    

    public bool IsEnabledInGame
    {
        get { return isEnabledInGame; }
    }

    public string Title
    {
        get { return title; }
    }

	public int WorldCategory
	{
		get { return worldCategory; }
	}

	public Texture2D Thumbnail
	{
		get { return thumbnailImage; }
	}

    public GameObject[] SpawnPositions
    {
        get { return spawnPositions; }
    }

	public LevelTimerContainer TimerContainer
	{
		get { return _TimerContainer; }
	}

	public int GridSize
	{
		get { return gridSize; }
	}

	public Camera StaticCamera
	{
		get { return staticCamera; }
	}

	public Transform UFOSpawn
	{
		get { return ufoSpawn; }
	}

	protected virtual void Awake()
    {
        // Runs while the additive scene loads. An override that skips this call leaves the loader
        // waiting, so completion never fires.
        SingletonBase<LevelLoader>.Instance.LevelFinishedLoading(this);
    }

	public void Show()
	{
		gameObject.SetActive(true);
		TintGrids();

	}

    public void Hide()
    {
		// Hide is final: the object is destroyed, not deactivated, so a hidden level cannot be
		// shown again.
		PointsOfInterest.Clear();

        Destroy(gameObject);
    }

	private void TintGrids()
	{
        // Passing true includes inactive children, so grids under disabled objects are tinted too.
        var sprites = GetComponentsInChildren<tk2dSprite>(true);
        var grids = sprites.Where(sprite => sprite.CompareTag("GridBlock"));

        foreach (var grid in grids)
        {
            // Reads the background manager's current info, so the background must be chosen before
            // Show is called.
            grid.color = SingletonBase<BackgroundManager>.Instance.CurrentBackgroundInfo.gridTintColor;
        }
	}

    private void OnDrawGizmos()
    {
        // Editor gizmos: yellow for the playable area, green for the camera boundary.
        playableArea.DrawRectangleGizmo(Color.yellow);
        cameraBoundary.DrawRectangleGizmo(Color.green);
    }
}
