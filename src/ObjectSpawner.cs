/*
 * Spawns copies of a prefab at this object's position, one every SpawnEverXSeconds, while the
 * spawned list holds fewer than the cap. Each frame, the cap can be replaced by the first
 * per-platform entry whose flags match the current platform. Reset destroys every spawned copy and
 * restarts the countdown; it runs on enable, on destroy and when a match loads.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpawnedMaxObjectsPerPlatform
{
    [EnumFlags]
    public CustomRuntimePlatforms Platform;
    public int MaxSpawnedObjects;
}

public class ObjectSpawner : MonoBehaviour
{
	public GameObject ObjectToSpawn;
	public float SpawnEverXSeconds;
	public int maxSpawnedObjects;
    public List<SpawnedMaxObjectsPerPlatform> PlatformMaxSpawnedObjects;

	private float spawnCountdown;

	private List<GameObject> spawnedObjects;

	private void Start()
	{
		PreGameState.OnLoadedMatch += SceneReset;
	}

	private void OnEnable()
	{
		SingletonBase<WorldManager>.Instance.AddResetObject(gameObject);
		Reset();
	}
	
	private void OnDestroy()
	{
		Reset();
		PreGameState.OnLoadedMatch -= SceneReset;
	}
	
	private void SceneReset()
	{
		Reset();
	}
	
	void Reset()
    {
		// Reset can run before any list exists, for example from OnEnable, so the list is created
		// here on demand.
		if(spawnedObjects == null)
		{
			spawnedObjects = new List<GameObject>();
		}
        foreach (var spawnedObject in spawnedObjects)
        {
            Destroy(spawnedObject);
        }

        spawnedObjects.Clear();
		
        spawnCountdown = this.SpawnEverXSeconds;

    }
	
	private void Update()
	{
        //grab data for current map
        SpawnedMaxObjectsPerPlatform platformInfo = PlatformMaxSpawnedObjects.Find(info => PlatformController.IsItemOnPlatform(info.Platform));
        // Find returns null when no entry matches, and the inspector cap is then kept.
        if (platformInfo != null)
            maxSpawnedObjects = platformInfo.MaxSpawnedObjects;

		// The countdown moves only while under the cap and is restored to the full interval after
		// each spawn. With an interval of 2 and a cap of 3, copies appear at 2, 4 and 6 seconds.
		// An interval of zero or less never spawns.
		if( spawnedObjects.Count < maxSpawnedObjects
		    && spawnCountdown > 0)
		{
			spawnCountdown -= Time.deltaTime;
			if(spawnCountdown <= 0)
			{
				Spawn();
			}
		}
	}
	
	private void Spawn()
	{
		GameObject spawnedObject = Instantiate(this.ObjectToSpawn, this.transform.position, Quaternion.identity) as GameObject;
        spawnedObjects.Add(spawnedObject);

        spawnCountdown = this.SpawnEverXSeconds;
	}
}
