/*
 * Gives each MonoBehaviour type T one lazily found instance: the cached component, else the first
 * T in the scene, else a T added to a GameObject named _GameScripts, created if missing.
 */
using System;
using UnityEngine;

public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance
	{
		get
		{
			// Unity's overloaded null check also treats a destroyed instance as null, so the
			// lookup runs again after destruction.
			if (SingletonBase<T>.instance == null)
			{
				SingletonBase<T>.instance = (UnityEngine.Object.FindObjectOfType(typeof(T)) as T);
				if (SingletonBase<T>.instance == null)
				{
					GameObject gameObject = GameObject.Find("_GameScripts");
					if (gameObject == null)
					{
						gameObject = new GameObject();
						gameObject.name = "_GameScripts";
					}
					SingletonBase<T>.instance = gameObject.AddComponent<T>();
				}
			}
			return SingletonBase<T>.instance;
		}
	}

	protected static T instance;
}
