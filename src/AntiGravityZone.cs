/*
 * Turns off gravity for rigidbodies inside a trigger volume and turns it back on when they leave,
 * while scrolling the zone's main texture over time. A player is handled as a whole: every
 * Rigidbody under the Player component on its root is switched, not only the body touching the
 * trigger. On exit, the player's direction from the zone center gives an angle for a splash
 * effect, which is spawned only when the player is moving fast enough.
 */
using UnityEngine;

public class AntiGravityZone : MonoBehaviour
{
    public Vector2 scrollSpeed;
    private GameObject _MyCenter;

    void Start()
    {
        _MyCenter = this.transform.gameObject;
    }

    void Update()
    {
        // The offset grows with Time.time, so the texture scrolls steadily at scrollSpeed texture
        // units per second on each axis.
        if (this.renderer != null)
            this.renderer.material.SetTextureOffset("_MainTex", new Vector2(Time.time * scrollSpeed.x, Time.time * scrollSpeed.y));
    }
	 
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.IsPlayer())
		{
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if( other.gameObject.IsPlayer())
		{
			Player player = other.transform.root.GetComponent<Player>();			
			Rigidbody[] bodies = player.gameObject.GetComponentsInChildren<Rigidbody>();
        	
        	foreach( var body in bodies )
        	{
        		body.useGravity = false;
			}			
		}
		else
		{
			if(other.attachedRigidbody != null)
			{
				other.attachedRigidbody.useGravity = false;
			}		
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		var dir = Vector3.zero;

        if (other.gameObject.IsPlayer())
        {
            // This is the vector from the player to the zone center; it is negated below so that
            // dir points outward, the way the player left.
            dir = _MyCenter.transform.position - other.transform.root.GetComponent<Player>().GetPlayerPosition();
        }

		dir = Vector3.Normalize(-dir);
		
		// Atan2 gives degrees counterclockwise from the +x axis.
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
 
		// Subtracting 90 measures the angle from +y instead: leaving straight up (0,1) gives 90 -
		// 90 = 0, and leaving to the right (1,0) gives 0 - 90 = -90.
		angle -= 90f;
		
        if (other.gameObject.IsPlayer())
        {
            Player player = other.transform.root.GetComponent<Player>();
            Rigidbody[] bodies = player.gameObject.GetComponentsInChildren<Rigidbody>();

            foreach (var body in bodies)
            {
                body.useGravity = true;
            }
        }
        else
        {
            if (other.attachedRigidbody)
                other.attachedRigidbody.useGravity = true;
        }

        if (other.gameObject.IsPlayer())
        {
            // Comparing squared speed avoids a square root; a threshold of 30 is a speed of about
            // 5.48.
            if (other.transform.root.GetComponent<Player>().GetAverageVelocity().sqrMagnitude > 30)
            {
                SingletonBase<EffectController>.Instance.SpawnAntiGravitySplash(other.transform.root.GetComponent<Player>(), angle);
            }
        }
	}
}
