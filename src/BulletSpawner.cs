/*
 * Keeps a fixed pool of deactivated bullet copies and, on a repeating timer, fires the next one in
 * round-robin order from the spawner's position along its forward direction. The timer component
 * is added in Start and its callback fires a shot and restarts it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletSpawner : MonoBehaviour
{

    private List<GameObject> bulletPool;
    public int bulletPoolSize = 5;
    public Bullet bulletReference;
    public bool trackPlayer;

    public float shotDelay = 2;
    public float bulletVelocity = 20;
    private IndependentTimer shotTimer;
    private int poolIndex;

    void Start()
    {
        bulletPool = new List<GameObject>();
        for (int bullet = 0; bullet < bulletPoolSize; bullet++)
        {
            // Created once here; FireShot reuses these objects instead of instantiating a bullet
            // per shot.
            GameObject newBullet = Instantiate(bulletReference.gameObject, transform.position, Quaternion.identity) as GameObject;
            NGUITools.SetActive(newBullet, false);
            bulletPool.Add(newBullet);
        }

        shotTimer = gameObject.AddComponent<IndependentTimer>();
        shotTimer.TimerFinished += new IndependentTimer.TimerEventHandler(ShotTimer_TimerFinished);
        shotTimer.StartTimer(shotDelay);
    }

    void Update()
    {
    }

    public void ShotTimer_TimerFinished()
    {
        FireShot();
        shotTimer.StartTimer(shotDelay);
    }

    public void FireShot()
    {
        Bullet currentBullet = bulletPool[poolIndex].GetComponent<Bullet>();
        if (currentBullet != null)
        {
            // With the defaults, a bullet is reused after 5 shots × 2 s = 10 s, longer than this 8
            // s lifetime, so it has already deactivated; a smaller pool or shorter delay would
            // move a bullet that is still live.
            currentBullet.timeAlive = 8;
            currentBullet.velocity = bulletVelocity;
            currentBullet.transform.position = transform.position;
            currentBullet.trajectory = transform.forward;
            NGUITools.SetActive(currentBullet.gameObject, true);
        }
        else
        {
            Debug.LogError("currentBullet is null");
        }

        poolIndex++;
        // Wraps to the first bullet after the last one; an empty pool makes the index lookup above
        // throw.
        if (poolIndex > bulletPool.Count - 1)
        {
            poolIndex = 0;
        }
        shotTimer.StartTimer(shotDelay);
    }
}
