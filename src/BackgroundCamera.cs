using UnityEngine;

using System;

/// <summary>
/// Class to control the behaviour of a class with a parallax-like interaction with its background
/// </summary>
public class BackgroundCamera : MonoBehaviour
{
    /// <summary>
    /// Information on the background layer that will be used to control its position
    /// </summary>
    [SerializeField]
    private BackgroundInfo backgroundInfo;

    /// <summary>
    /// Null until Initialize and after Reset; Update does nothing while it is null.
    /// </summary>
    private RectangularBounds levelBounds;

    public void Awake()
    {

    }

    /// <summary>
    /// Initialize a new look for the background camera
    /// </summary>
    /// <param name="bounds">The boundaries of the level</param>
	public void Initialize(RectangularBounds bounds)
    {
        levelBounds = bounds;
    }

    /// <summary>
    /// Clear the bounds used for the background layer, such as when the scene is reset and the bounds are lost
    /// between rebuilds
    /// </summary>
    public void Reset()
    {
        levelBounds = null;
    }

    void Update()
    {
        if (levelBounds == null || levelBounds.PositionTop == null)
            return;


        //grab both our camera and our level bounds to determine our position
        Vector3 cameraWorldPosition = Camera.main.transform.position;
        Vector2 levelDimensions = new Vector2(Mathf.Abs(levelBounds.RightBound - levelBounds.LeftBound), Mathf.Abs(levelBounds.BottomBound - levelBounds.TopBound));

        // Levels narrower than 0.01 leave the background where it is; the Max guards still avoid
        // division by zero in height.
        if (levelDimensions.x > 0.01f)
        {
            //convert our camera position into normalized values (0-1); this is for both camera and level to make the logic easier:
            Vector2 cameraLevelNormalizedPosition = new Vector2(
                (cameraWorldPosition.x - levelBounds.LeftBound) / Mathf.Max(0.000001f, levelDimensions.x), 
                Mathf.Abs(cameraWorldPosition.y - levelBounds.TopBound) / Mathf.Max(0.000001f, levelDimensions.y));
            
            //get the dimensions of the background layer:
            Vector2 backgroundDimensions = new Vector2(Mathf.Abs(backgroundInfo.bounds.LeftBound - backgroundInfo.bounds.RightBound),
                Mathf.Abs(backgroundInfo.bounds.TopBound - backgroundInfo.bounds.BottomBound));
            
            //based on our level and background bounds, determine the new background camera position:
            Vector2 newBackgroundPosition = new Vector2(
                Mathf.Clamp(backgroundInfo.bounds.LeftBound + cameraLevelNormalizedPosition.x * backgroundDimensions.x,
                    backgroundInfo.bounds.LeftBound, backgroundInfo.bounds.RightBound),
                Mathf.Clamp(backgroundInfo.bounds.TopBound - cameraLevelNormalizedPosition.y * backgroundDimensions.y,
                    backgroundInfo.bounds.BottomBound, backgroundInfo.bounds.TopBound));

            //set the new position
            transform.position = new Vector3(newBackgroundPosition.x, newBackgroundPosition.y, transform.position.z);
        }
    }
}


/// <summary>
/// Plain serializable zoom settings; the minimum zoom default is larger than the maximum.
/// </summary>
[Serializable]
public class ZoomInfo
{
    public float MinZoomLevel = 40f;
    public float MaxZoomLevel = 20f;

    public float MinPlayerDistance = 5f;
    public float MaxPlayerDistance = 25f;
}
