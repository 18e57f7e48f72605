using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Combines child meshes for static batching at Start; batchParent defaults to this object.
/// </summary>
public class StaticBatchSubscriber : MonoBehaviour
{
	public bool batchOnlyStaticChildren = true;

	public GameObject batchParent;

	public bool performBatchingOnStart = true;

	public bool performGlobalBatching;

	public bool showDebugMenu;

	private GameObject[] objectsToBatch;

	private void Start()
	{
		// Must run before batching since both paths read batchParent.
		if (this.batchParent == null)
		{
			this.batchParent = base.gameObject;
		}
		if (this.performBatchingOnStart)
		{
			if (this.performGlobalBatching)
			{
				StaticBatchSubscriber.PerformGlobalBatch(this.batchOnlyStaticChildren);
			}
			else
			{
				this.PerformBatch();
			}
		}
	}

	public void PerformBatch()
	{
		if (this.batchOnlyStaticChildren)
		{
			this.objectsToBatch = StaticBatchSubscriber.GetStaticChildren(this.batchParent);
			StaticBatchingUtility.Combine(this.objectsToBatch, this.batchParent);
			DebugText.Log(this.batchParent.name + " StaticBatchSubscriber: Finished combining " + this.objectsToBatch.Length + " Static GameObjects ");
		}
		else
		{
			StaticBatchingUtility.Combine(this.batchParent);
			DebugText.Log(this.batchParent.name + " Finished combining " + this.batchParent.GetComponentsInChildren<Transform>().Length + " GameObjects ");
		}
	}

	/// <summary>
	/// Reparents every root object under "GlobalStaticBatchParent" so one Combine call covers the
	/// whole scene.
	/// </summary>
	public static void PerformGlobalBatch(bool onlyStatics)
	{
		GameObject[] array = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		GameObject gameObject = GameObject.Find("GlobalStaticBatchParent");
		if (gameObject == null)
		{
			gameObject = new GameObject("GlobalStaticBatchParent");
		}
		for (int i = 0; i < array.Length; i++)
		{
			// Only roots are moved; children follow their parents, and the batch parent itself is
			// skipped because reparenting it would loop.
			if (array[i].transform.parent == null && array[i] != gameObject)
			{
				array[i].transform.parent = gameObject.transform;
			}
		}
		if (onlyStatics)
		{
			StaticBatchingUtility.Combine(StaticBatchSubscriber.GetStaticChildren(gameObject), gameObject);
			DebugText.Log(gameObject.name + " StaticBatchSubscriber: Finished combining " + StaticBatchSubscriber.GetStaticChildren(gameObject).Length + " Static GameObjects ");
		}
		else
		{
			StaticBatchingUtility.Combine(gameObject);
			DebugText.Log(gameObject.name + " Finished combining " + gameObject.GetComponentsInChildren<Transform>().Length + " GameObjects ");
		}
	}

	/// <summary>
	/// Includes the parent itself when it is marked static, since GetComponentsInChildren returns
	/// the parent's own Transform.
	/// </summary>
	public static GameObject[] GetStaticChildren(GameObject parentGameObject)
	{
		Transform[] componentsInChildren = parentGameObject.GetComponentsInChildren<Transform>();
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i] != null && componentsInChildren[i].gameObject.isStatic)
			{
				list.Add(componentsInChildren[i].gameObject);
			}
		}
		return list.ToArray();
	}
}
