/*
 * Keeps one spawned copy of a prefab under this object, replacing it on enable and on scene reset.
 * Each reset waits for the end of the frame, destroys the previous copy and instantiates a fresh
 * one at this position with the prefab's own scale.
 */
using UnityEngine;
using System.Collections;

public class ObjectSpawnerSingle : MonoBehaviour 
{
	public GameObject ObjectToSpawn;
	private GameObject spawnedObject;

	void Start()
	{
		SingletonBase<WorldManager>.Instance.AddResetObject(gameObject);
	}

	void Awake()
	{
	}

	void OnEnable()
	{
		SingletonBase<WorldManager>.Instance.AddResetObject(gameObject);
		Reset();
	}

	void SceneReset()
	{
		Reset();
	}

	void Reset()
	{
		StartCoroutine(CRDelayedReset());
	}

	IEnumerator CRDelayedReset()
	{
		yield return new WaitForEndOfFrame();
		Destroy(spawnedObject);
		Spawn();
	}

	void Update()
	{

	}

	void Spawn()
	{
		spawnedObject = Instantiate(ObjectToSpawn, transform.position, Quaternion.identity) as GameObject;
		spawnedObject.transform.parent = transform;
		// Setting the parent keeps world scale, so the prefab's local scale is applied again
		// afterwards.
		spawnedObject.transform.localScale = ObjectToSpawn.transform.localScale;
	}
}
