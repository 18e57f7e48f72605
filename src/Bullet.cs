/*
 * Moves a projectile along its trajectory at a set speed each frame and deactivates it when its
 * lifetime runs out.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Vector3 trajectory;
    public float timeAlive;
    public float velocity;
 
    public Vector3 Trajectory
    {
        get
        {
            return trajectory;
        }
        set
        {
            trajectory = value;
        }
    }

    void Start()
    {
        // Fixed orientation set once in Start, not again when the object is reused, and not
        // derived from the trajectory.
        transform.rotation = Quaternion.Euler(new Vector3(90, 180, 0));
    }

    void Update()
    {
        if (enabled)
        {
            transform.position += (trajectory * velocity) * Time.deltaTime;
        }
        // A lifetime of zero or less is never counted down, so the bullet stays active.
        if (timeAlive > 0)
        {
            timeAlive -= Time.deltaTime;
            if (timeAlive <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
