using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level objects that a reset puts back between rounds: reset objects get "SceneReset",
/// dynamic objects are switched back on and get "RoundReset", round instances are destroyed.
/// </summary>
public class WorldManager : SingletonBase<WorldManager>
{
	[SerializeField]
	private VersionTracker _VersionTracker;

	private List<GameObject> _ResetObjects = new List<GameObject>();
	private List<GameObject> _DynamicObjects = new List<GameObject>();
	private List<GameObject> _RoundInstances = new List<GameObject>();

	public VersionTracker VersionTrackerObject
	{
		get { return _VersionTracker; }
	}

	/// <summary>
	/// Objects destroyed since they registered (a level that was unloaded) are skipped.
	/// </summary>
	public void Reset()
	{
		foreach (GameObject resetObject in _ResetObjects.ToArray())
		{
			if (resetObject != null)
			{
				resetObject.SendMessage("SceneReset", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		foreach (GameObject dynamicObject in _DynamicObjects.ToArray())
		{
			if (dynamicObject != null)
			{
				dynamicObject.SetActive(true);
				dynamicObject.SendMessage("RoundReset", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		foreach (GameObject roundInstance in _RoundInstances)
		{
			if (roundInstance != null)
			{
				Destroy(roundInstance);
			}
		}
		_RoundInstances.Clear();
	}

	public void AddResetObject(GameObject resetObject)
	{
		AddOnce(_ResetObjects, resetObject);
	}

	public void AddDynamicObject(GameObject dynamicObject)
	{
		AddOnce(_DynamicObjects, dynamicObject);
	}

	public void AddRoundInstance(GameObject roundInstance)
	{
		AddOnce(_RoundInstances, roundInstance);
	}

	public void ClearResetCollections()
	{
		_ResetObjects.Clear();
		_DynamicObjects.Clear();
		_RoundInstances.Clear();
	}

	private static void AddOnce(List<GameObject> objects, GameObject objectToAdd)
	{
		if (objectToAdd != null && !objects.Contains(objectToAdd))
		{
			objects.Add(objectToAdd);
		}
	}
}
