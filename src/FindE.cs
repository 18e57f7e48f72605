using UnityEngine;
using System.Collections.Generic;


public static class FindE
{    
	public static T GetSafeComponent<T> (this GameObject obj) where T:MonoBehaviour
	{
		T component = obj.GetComponent<T>();

		if (component == null)
		{
			DebugText.Log("Couldn't get component of type: " + typeof(T));
		}

		return component;
	}

	/// <summary>
	/// The receiver is ignored and serves only as extension syntax; inactive objects are not found.
	/// </summary>
	public static T FindObjectOfType<T>(this Object obj) where T:Object
	{
		T foundObject = Object.FindObjectOfType(typeof(T)) as T;
		if (foundObject == null)
		{
			DebugText.Log("Couldn't find object of type: " + typeof(T));
		}

		return foundObject;
	}

	public static T[] FindObjectsOfType<T>(this Object obj) where T:Object
	{
		// An empty result is an empty array, not null, so the log only runs when the cast fails.
		T[] foundObjects = Object.FindObjectsOfType(typeof(T)) as T[];
		if(foundObjects == null)
		{
			DebugText.Log("Couldn't find objects of type: " + typeof(T));
		}
		return foundObjects;
	}

	public static List<T> FindObjectsOfTypeList<T>(this Object obj) where T:Object
	{
		List<T> foundObjects = new List<T>();
		T[] foundObjectsOfType = Object.FindObjectsOfType(typeof(T)) as T[];
		if(foundObjectsOfType != null)
		{
			foundObjects.AddRange(foundObjectsOfType);
		}
		else
		{
			DebugText.Log("Couldn't find objects of type: " + typeof(T));
		}

		return foundObjects;
	}

	//Use this method to find scene objects of an interface type
	//Alternative to UnityEngine.Object.FindObjectsOfType<T>(Type t)
	public static T[] FindObjectsOfInterface<T>(this Object obj) where T : class
	{
		// Searches every active GameObject, so the cost grows with scene size; avoid calling this
		// every frame.
		GameObject[] objects = Object.FindObjectsOfType(typeof (GameObject)) as GameObject[];
		List<T> interfaces = new List<T>();
		if(objects != null)
		{
			foreach(GameObject sceneObject in objects)
			{
				// Only the first matching component on each GameObject is collected.
				T inter = sceneObject.GetComponentInterface<T>();
				if(inter != null)
				{
					interfaces.Add(inter);
				}
			}
		}
		
		return interfaces.ToArray();
	}
    
	/// <summary>
	/// Destroys the first component of type T on the receiver's game object.
	/// </summary>
	public static void RemoveComponent<T>(this Object obj) where T : Component
	{
		GameObject gameObject = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
		Object.Destroy(gameObject.GetComponent<T>());
	}

	
	//use this method to get a component that returns an interface if it is implemented
	//Alternative to obj.GetComponent<T>() - in the event that we cannot access the type T from the current object
	public static T GetComponentInterface<T>(this GameObject obj) where T : class
	{
		return obj.GetComponent(typeof(T)) as T;
	}
}
