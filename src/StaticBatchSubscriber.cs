/*
 * Combines meshes for static batching at Start or on request. Local batching works under
 * batchParent; global batching first moves every root GameObject under a GlobalStaticBatchParent
 * object and combines under that root. In both modes the static-only flag limits the combine to
 * objects marked static, found by GetStaticChildren.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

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
		if (this.batchParent == null)
		{
			// Falls back to this GameObject when no parent is assigned.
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
			// Without the static filter, Combine takes everything below batchParent.
			StaticBatchingUtility.Combine(this.batchParent);
			DebugText.Log(this.batchParent.name + " Finished combining " + this.batchParent.GetComponentsInChildren<Transform>().Length + " GameObjects ");
		}
	}

	public static void PerformGlobalBatch(bool onlyStatics)
	{
		GameObject[] sceneObjects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		GameObject globalBatchParent = GameObject.Find("GlobalStaticBatchParent");
		if (globalBatchParent == null)
		{
			globalBatchParent = new GameObject("GlobalStaticBatchParent");
		}
		for (int i = 0; i < sceneObjects.Length; i++)
		{
			// Only root objects move, taking their children with them; the batch parent itself is
			// skipped so it is not parented to itself.
			if (sceneObjects[i].transform.parent == null && sceneObjects[i] != globalBatchParent)
			{
				sceneObjects[i].transform.parent = globalBatchParent.transform;
			}
		}
		// Reparenting has to come first, since the combine only reaches objects below
		// globalBatchParent.
		if (onlyStatics)
		{
			StaticBatchingUtility.Combine(StaticBatchSubscriber.GetStaticChildren(globalBatchParent), globalBatchParent);
			DebugText.Log(globalBatchParent.name + " StaticBatchSubscriber: Finished combining " + StaticBatchSubscriber.GetStaticChildren(globalBatchParent).Length + " Static GameObjects ");
		}
		else
		{
			StaticBatchingUtility.Combine(globalBatchParent);
			DebugText.Log(globalBatchParent.name + " Finished combining " + globalBatchParent.GetComponentsInChildren<Transform>().Length + " GameObjects ");
		}
	}

	public static GameObject[] GetStaticChildren(GameObject parentGameObject)
	{
		// GetComponentsInChildren includes the parent itself and by default only active objects,
		// so an inactive static child is left out.
		Transform[] componentsInChildren = parentGameObject.GetComponentsInChildren<Transform>();
		List<GameObject> staticChildren = new List<GameObject>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i] != null && componentsInChildren[i].gameObject.isStatic)
			{
				staticChildren.Add(componentsInChildren[i].gameObject);
			}
		}
		return staticChildren.ToArray();
	}
}
