/*
 * Feeds the object's current X and Y scale to its material every frame, also in the editor, both
 * raw and divided by a base scale. For example, a scale of 20 by 5 against the default 10 by 10
 * gives UV scales 2 and 0.5.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LiquidMaterialUpdate : MonoBehaviour 
{
    public Vector2 BaseObjectScale = new Vector2(10, 10);

	void Start () 
	{
	}
	
	void Update () 
	{
        Vector2 objectScale = new Vector2(this.transform.localScale.x, this.transform.localScale.y);
        Vector2 UVscale = new Vector2(objectScale.x / BaseObjectScale.x, objectScale.y / BaseObjectScale.y);

        // Accessing renderer.material gives this object its own material instance.
        this.renderer.material.SetFloat("_UVscaleX", UVscale.x);
        this.renderer.material.SetFloat("_UVscaleY", UVscale.y);

        this.renderer.material.SetFloat("_ObjectScaleX", this.transform.localScale.x);
        this.renderer.material.SetFloat("_ObjectScaleY", this.transform.localScale.y);
	}
}
