/*
 * Draws a reflecting laser each frame from a pool of numBeams beam objects. Start fills the pool.
 * Update parks every segment far away, then CalculateLaser raycasts along the object's forward
 * direction and recurses once per bounce. Each recursion level stretches the pool segment with its
 * own index between its start and hit point. A hit near a HeartTarget receives a ProjectileHit
 * message and ends the beam there.
 */
using UnityEngine;
using System.Collections.Generic;

public class Laser : MonoBehaviour
{
    public GameObject laserAsset;
    private List<GameObject> laserAssetPool;
    public int numBeams = 5;
    private Vector3 direction;

    public Vector3 Direction
    {
        get
        {
            return direction;
        }
        set
        {
            direction = value;
        }
    }

    private void Start()
    {
        //Initialize the pool.
        laserAssetPool = new List<GameObject>();
        for (int i = 0; i < numBeams; ++i)
        {
            // Spawned at a far-off point so that unused segments stay out of view.
            GameObject segment = Instantiate(laserAsset, new Vector3(-9999f, -9999f, -9999f), Quaternion.identity) as GameObject;
            laserAssetPool.Add(segment);
        }
    }

    private void DrawBetweenTwoPoints()
    {
    }


    void Update()
    {
        // Overwrites any value set through Direction, so the beam always follows the transform.
        direction = transform.forward;
        // Segments not reached by this frame's bounces keep the parked position.
        ResetAllLaserPositions();
        CalculateLaser(0, transform.position, Direction);
    }

    private void ResetAllLaserPositions()
    {
        foreach (GameObject segment in laserAssetPool)
        {
            segment.transform.position = new Vector3(-9999f, -9999f, -9999f);
        }
    }

    private void CalculateLaser(int _currentIndex, Vector3 _startPos, Vector3 _direction)
    {
        Vector3 hitPos = Vector3.zero;
        //Cast this direction.
        RaycastHit hit = new RaycastHit();

        // Layers 0 and 8 through 12 are hit; colliders on any other layer are passed through.
        int defaultLayer = 1;
        int aliasLayer = 1 << 8;
        int staticWall = 1 << 9;
        int staticObstacle = 1 << 10;
        int staticPlatform = 1 << 11;
        int playerLayer = 1 << 12;
        int layerMask = defaultLayer | aliasLayer | staticWall | staticObstacle | staticPlatform | playerLayer;

        Ray ray = new Ray(_startPos, _direction);
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
        {
            hitPos = hit.point;
            //Look for a hitswitch in range of this hit position.
            Collider[] hitColliders = Physics.OverlapSphere(hitPos, 0.5f);
            bool blocked = false;
            // Every HeartTarget within 0.5 units of the hit point gets the message, not only the
            // collider the ray struck.
            for (int i = 0; i < hitColliders.Length; ++i)
            {
                if (hitColliders[i].GetComponent<HeartTarget>() != null)
                {
                    hitColliders[i].SendMessage("ProjectileHit", DamageKind.LASER);
                    blocked = true;
                }
            }
            //if we didn't get blocked, there's more beams, and the beam hits a mirror, move on to another.
            if (!blocked && _currentIndex + 1 < numBeams)
            {
                //Get the reflection direction.
                Vector3 reflection = 2.0f * Vector3.Dot(hit.normal, -_direction) * hit.normal + _direction;
                // Reflects d about normal n: with d (1,0,0) and n (-1,0,0), Dot(n,-d) is 1, giving
                // (-1,0,0). Depth stops at numBeams segments, so the index stays inside the pool.
                CalculateLaser(_currentIndex + 1, hitPos, reflection);
            }
        }
        else
        {
            // A miss draws a 300-unit segment.
            hitPos = _startPos + _direction * 300;
        }
        //Draw a line Here.
        Vector3 dir = hitPos - _startPos;
        // The Y scale is half the segment length and the object is centred at the midpoint; a
        // 10-unit hop gives Y scale 5, placed 5 units out.
        Vector3 newScale = new Vector3( laserAsset.transform.localScale.x, dir.magnitude/2,laserAsset.transform.localScale.z);
        Vector3 pos = _startPos + dir / 2;

        GameObject beamObject = laserAssetPool[_currentIndex].gameObject;
        beamObject.transform.up = dir;
        beamObject.transform.localScale = newScale;
        beamObject.transform.position = pos;
        
    }
    private void FaceCamera()
    {
        Vector3 _lookDirection = transform.position - Camera.main.transform.position;
        _lookDirection.x = 0;
        transform.rotation = Quaternion.LookRotation(_lookDirection);

    }

}
