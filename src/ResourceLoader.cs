/*
 * Loads assets from a Resources folder by path, either as an asset of type T or as a component of
 * type T on a loaded prefab GameObject. Both loaders return null on failure and log a warning for
 * an empty path or a missing resource.
 */
using UnityEngine;

public static class ResourceLoader
{
	public static T Load<T>(string pathName) where T : Object
	{
		if (!string.IsNullOrEmpty(pathName))
		{
			Object resource = Resources.Load(pathName);
			if (resource != null)
			{
                // The as cast yields null when the loaded asset is of another type, which leads to
                // the conversion warning.
                T outResource = resource as T;
				if (outResource != null)
				{
					return outResource;
				}
                DebugText.LogWarning("Couldn't convert the loaded object into the type:" + typeof(T));
			}
			else
			{
				DebugText.LogWarning("Couldn't find a resource at this location. Make sure the file path you supplied, points to the correct location; (" + pathName + ")");
			}

		}
		else
		{
			DebugText.LogWarning("File path is either null or empty. Make sure you pass in a properly formed string");
		}
		
		return null;
	}

	public static T LoadComponent<T>(string pathName) where T : Component
	{
		if (!string.IsNullOrEmpty(pathName))
		{
			Object resource = Resources.Load(pathName);
			// Unity's bool conversion treats a null or destroyed object as false.
			if (resource)
			{
				// A loaded asset that is not a GameObject skips the component lookup and reaches
				// the null return without a warning.
				GameObject gameObject = resource as GameObject;
				T component = null;
				if (gameObject != null)
				{
					if (TryGetFromComponent(gameObject, out component))
					{
						return component;
					}
	                DebugText.LogWarning("Couldn't convert the loaded object into the type you wanted");
				}
			}
			else
			{
				DebugText.LogWarning("Couldn't find a resource at this location. Make sure the file path you supplied, points to the correct location");
			}
		}
		else
		{
			DebugText.LogWarning("File path is either null or empty. Make sure you pass in a properly formed string");
		}
		
		return null;
	}

	private static bool TryGetFromCast <T>(ref T resource) where T : Object
	{
		T obj = resource as T;
		if (obj != null)
		{
			resource = obj;
			return true;
		}
		return false;
	}

	private static bool TryGetFromComponent<T>(GameObject gameObject, out T resource) where T : Component
	{
		// The out parameter must be assigned on every path, so it starts as null and stays null
		// when the GameObject has no T.
		resource = null;
		T component = gameObject.GetComponent<T>();
		if (component != null)
		{
			resource = component;
			return true;
		}
		return false;
	}
}
