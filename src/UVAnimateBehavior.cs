/*
 * Scrolls the first material's texture offset at a constant rate per second in LateUpdate.
 */
using UnityEngine;

public class UVAnimateBehavior : MonoBehaviour 
{
    public Vector2 movement;

    private Vector2 uvOffset;

	public string textureName ="_MainTex";


    void Start () 
    {
    }
	
    void Update () 
    {
    }

    void LateUpdate() 
    {
        // The offset keeps accumulating while the renderer is disabled, so scrolling resumes at
        // the advanced position.
        uvOffset += movement * Time.deltaTime;
        
		if(renderer.enabled)
		{
			renderer.materials[0].SetTextureOffset(textureName, uvOffset);
		}
    }
}
