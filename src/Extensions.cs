/*
 * Holds two helpers. PlayerPrefsX stores bool, int, float and string arrays in Unity's PlayerPrefs
 * as one delimited string per key, and builds Vector3 storage on top of the float array; each
 * array getter returns an empty array, or a default-filled one, when the key is absent. ShuffleBag
 * hands out its items in list order from a cursor, calling RandomE.Shuffle on the list and
 * restarting the cursor whenever a pass ends or items are added, so an item added n times comes up
 * n times per pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Numeric and bool arrays are joined with '|' and parsed back with Convert, so each SetXArray
/// pairs with the matching GetXArray; string arrays use a caller-chosen separator, '\n' by default,
/// and an element that contains that separator comes back as two elements.
/// </summary>
public static class PlayerPrefsX
{
	public static bool SetVector3(string key, Vector3 vector)
	{
		// Stored as a three-element float array under the same key, so GetFloatArray on this key
		// also reads it.
		return PlayerPrefsX.SetFloatArray(key, new float[]
		{
			vector.x,
			vector.y,
			vector.z
		});
	}

	public static Vector3 GetVector3(string key)
	{
		float[] floatArray = PlayerPrefsX.GetFloatArray(key);
		// A missing key gives an empty array, so it and any stored array shorter than three floats
		// yield Vector3.zero; elements past the third are ignored.
		if (floatArray.Length < 3)
		{
			return Vector3.zero;
		}
		return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
	}

	public static bool SetBoolArray(string key, params bool[] boolArray)
	{
		// An empty array writes nothing and returns false, leaving any earlier value under the key
		// as it was.
		if (boolArray.Length == 0)
		{
			return false;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// Each value but the last gets a trailing '|', then the last goes alone, so {true, false}
		// becomes "True|False"; bool.ToString gives the words that Convert.ToBoolean reads back.
		for (int i = 0; i < boolArray.Length - 1; i++)
		{
			stringBuilder.Append(boolArray[i]).Append("|");
		}
		stringBuilder.Append(boolArray[boolArray.Length - 1]);
		try
		{
			PlayerPrefs.SetString(key, stringBuilder.ToString());
		}
		catch (Exception ex)
		{
			// An exception from PlayerPrefs.SetString is logged as a warning and reported as false
			// instead of propagating.
			Debug.LogWarning(ex);
			return false;
		}
		return true;
	}

	public static bool[] GetBoolArray(string key)
	{
		if (PlayerPrefs.HasKey(key))
		{
			// Splits on '|', the first char of the literal; each piece must parse as a bool or
			// Convert.ToBoolean throws FormatException.
			string[] stringArray = PlayerPrefs.GetString(key).Split(new char[]
			{
				"|"[0]
			});
			bool[] boolArray = new bool[stringArray.Length];
			for (int i = 0; i < stringArray.Length; i++)
			{
				boolArray[i] = Convert.ToBoolean(stringArray[i]);
			}
			return boolArray;
		}
		return new bool[0];
	}

	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
		{
			return PlayerPrefsX.GetBoolArray(key);
		}
		// Only reached when the key is absent; a present key returns the stored array at its own
		// length, so defaultSize neither pads nor trims it.
		bool[] boolArray = new bool[defaultSize];
		for (int i = 0; i < defaultSize; i++)
		{
			boolArray[i] = defaultValue;
		}
		return boolArray;
	}

	public static void SetBool(string name, bool booleanValue)
	{
		// Stored as an int, 1 for true and 0 for false, not in the bool-array string format.
		PlayerPrefs.SetInt(name, (!booleanValue) ? 0 : 1);
	}

	public static bool GetBool(string name)
	{
		// Only the exact value 1 reads as true; a missing key gives PlayerPrefs' int default of 0
		// and so false.
		return (PlayerPrefs.GetInt(name) == 1) ? true : false;
	}

	public static bool GetBool(string name, bool defaultValue)
	{
		// HasKey lets an absent key return defaultValue, which the one-argument GetBool cannot
		// tell apart from a stored false.
		if (PlayerPrefs.HasKey(name))
		{
			return PlayerPrefsX.GetBool(name);
		}
		return defaultValue;
	}

	public static bool SetIntArray(string key, params int[] intArray)
	{
		if (intArray.Length == 0)
		{
			return false;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < intArray.Length - 1; i++)
		{
			// Same '|' format as the bool array, e.g. {3, -1, 7} becomes "3|-1|7".
			stringBuilder.Append(intArray[i]).Append("|");
		}
		stringBuilder.Append(intArray[intArray.Length - 1]);
		try
		{
			PlayerPrefs.SetString(key, stringBuilder.ToString());
		}
		catch (Exception ex)
		{
			Debug.LogWarning(ex);
			return false;
		}
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		if (PlayerPrefs.HasKey(key))
		{
			string[] stringArray = PlayerPrefs.GetString(key).Split(new char[]
			{
				"|"[0]
			});
			int[] intArray = new int[stringArray.Length];
			for (int i = 0; i < stringArray.Length; i++)
			{
				// Convert.ToInt32 throws on a piece that is not a whole number, e.g. one written
				// by SetFloatArray with a fraction.
				intArray[i] = Convert.ToInt32(stringArray[i]);
			}
			return intArray;
		}
		return new int[0];
	}

	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
		{
			return PlayerPrefsX.GetIntArray(key);
		}
		int[] intArray = new int[defaultSize];
		for (int i = 0; i < defaultSize; i++)
		{
			intArray[i] = defaultValue;
		}
		return intArray;
	}

	public static bool SetFloatArray(string key, params float[] floatArray)
	{
		if (floatArray.Length == 0)
		{
			return false;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < floatArray.Length - 1; i++)
		{
			// The float is appended with the current culture's formatting and read back by
			// Convert.ToSingle with the current culture as well.
			stringBuilder.Append(floatArray[i]).Append("|");
		}
		stringBuilder.Append(floatArray[floatArray.Length - 1]);
		try
		{
			PlayerPrefs.SetString(key, stringBuilder.ToString());
		}
		catch (Exception ex)
		{
			Debug.LogWarning(ex);
			return false;
		}
		return true;
	}

	public static float[] GetFloatArray(string key)
	{
		if (PlayerPrefs.HasKey(key))
		{
			string[] stringArray = PlayerPrefs.GetString(key).Split(new char[]
			{
				"|"[0]
			});
			float[] floatArray = new float[stringArray.Length];
			for (int i = 0; i < stringArray.Length; i++)
			{
				floatArray[i] = Convert.ToSingle(stringArray[i]);
			}
			return floatArray;
		}
		return new float[0];
	}

	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
		{
			return PlayerPrefsX.GetFloatArray(key);
		}
		float[] floatArray = new float[defaultSize];
		for (int i = 0; i < defaultSize; i++)
		{
			floatArray[i] = defaultValue;
		}
		return floatArray;
	}

	public static bool SetStringArray(string key, char separator, params string[] stringArray)
	{
		if (stringArray.Length == 0)
		{
			return false;
		}
		try
		{
			// string.Join puts the separator only between elements, so {"a", "b"} with ',' stores
			// "a,b".
			PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
		}
		catch (Exception ex)
		{
			Debug.LogWarning(ex);
			return false;
		}
		return true;
	}

	public static bool SetStringArray(string key, params string[] stringArray)
	{
		// Newline is the default separator, matching the separator-less GetStringArray overloads.
		return PlayerPrefsX.SetStringArray(key, '\n', stringArray);
	}

	public static string[] GetStringArray(string key, char separator)
	{
		if (PlayerPrefs.HasKey(key))
		{
			// The separator must match the one used when saving; a stored empty string splits into
			// a single empty element.
			return PlayerPrefs.GetString(key).Split(new char[]
			{
				separator
			});
		}
		return new string[0];
	}

	public static string[] GetStringArray(string key)
	{
		if (PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key).Split(new char[]
			{
				'\n'
			});
		}
		return new string[0];
	}

	public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
		{
			// As with the other defaulted getters, defaultValue and defaultSize matter only when
			// the key is absent.
			return PlayerPrefs.GetString(key).Split(new char[]
			{
				separator
			});
		}
		string[] stringArray = new string[defaultSize];
		for (int i = 0; i < defaultSize; i++)
		{
			stringArray[i] = defaultValue;
		}
		return stringArray;
	}

	public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
	{
		return PlayerPrefsX.GetStringArray(key, '\n', defaultValue, defaultSize);
	}
}

/// <summary>
/// Items live in one list with duplicates allowed; cursorPosition marks how far the current pass
/// has gone.
/// </summary>
public class ShuffleBag<T> : IEnumerable, IEnumerable<T>
{
	public ShuffleBag()
	{
		this.items = new List<T>();
	}

	/// <summary>
	/// Pre-sizes the list; a capacity of zero or less throws instead of falling back to a
	/// default-sized list.
	/// </summary>
	public ShuffleBag(int capacity)
	{
		if (capacity <= 0)
		{
			throw new ArgumentOutOfRangeException("capacity", "The capacity of the shuffle bag must be a value greater then 0");
		}
		this.items = new List<T>(capacity);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public int Count
	{
		get
		{
			return this.items.Count;
		}
	}

	public int Capacity
	{
		get
		{
			return this.items.Capacity;
		}
	}

	/// <summary>
	/// The item returned by the latest NextItem call, or default(T) before the first.
	/// </summary>
	public T CurrentItem
	{
		get
		{
			return this.currentItem;
		}
	}

	public void AddItem(params T[] items)
	{
		// Each element goes through the single-item overload, so the list is shuffled and the
		// cursor reset once per element.
		foreach (T item in items)
		{
			this.AddItem(item);
		}
	}

	public void AddItem(T item)
	{
		this.AddItem(item, 1);
	}

	public void AddItem(T item, int count)
	{
		// A count of zero or less throws before anything is added; AddItem(x, 3) puts in three
		// copies, so x comes up three times per pass.
		if (count <= 0)
		{
			throw new ArgumentOutOfRangeException("count", "Items to add must be a value greater then 0");
		}
		for (int i = 0; i < count; i++)
		{
			this.items.Add(item);
		}
		// Resetting the cursor and reshuffling restarts the pass, so items already drawn in the
		// interrupted pass can come up again.
		this.cursorPosition = 0;
		RandomE.Shuffle<T>(this.items);
	}

	public T NextItem()
	{
		// Once a full pass has been drawn the list is shuffled and drawing restarts at index 0; on
		// an empty bag Count and cursor are both 0, so the indexer below throws
		// ArgumentOutOfRangeException.
		if (this.cursorPosition == this.items.Count)
		{
			RandomE.Shuffle<T>(this.items);
			this.cursorPosition = 0;
		}
		this.currentItem = this.items[this.cursorPosition];
		this.cursorPosition++;
		return this.currentItem;
	}

	/// <summary>
	/// The loop runs Count times, drawing one bag's worth of items, and advances the shared cursor.
	/// </summary>
	public IEnumerator<T> GetEnumerator()
	{
		int i = 0;
		while (i < this.items.Count)
		{
			// Draws through NextItem, so enumerating mid-pass continues the shared cursor: with
			// three items and two drawn, the loop yields the third, then reshuffles and yields two
			// from the new pass.
			yield return this.NextItem();
			i++;
		}
		yield break;
	}

	private int cursorPosition;

	private T currentItem;

	private List<T> items;
}
