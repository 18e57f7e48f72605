/*
 * Reshapes a flat list into a 2D array of the given width, filling width items per row; the height
 * is rounded up, so trailing cells past the list's end keep T's default.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ArrayE {

	public static T[,] ToRectangleArray<T>(this List<T> flatList, int width)
	{
		int height = Mathf.CeilToInt((float)flatList.Count / width);
		
		// Indexed [x, y] with width first; 5 items at width 2 give a 2×3 array with [1, 2] left at
		// its default.
		T[,] rectArray = new T[width, height];
		for (int i = 0, x = 0, y = 0; i < flatList.Count; i++)
		{
			rectArray[x, y] = flatList[i];
			x++;
			if (x == width)
			{
				x = 0;
				y = y + 1;
			}
		}
		return rectArray;
	}

	public static T[,] ToRectangleArrayRowMajor<T>(this List<T> flatList, int width)
	{
		int height = Mathf.CeilToInt((float)flatList.Count/width);
		
		// Indexed [row, column], the reverse of ToRectangleArray.
		T[,] rectArray = new T[height, width];
		for (int i = 0, x = 0, y = 0; i < (flatList.Count); i++)
		{
			rectArray[y, x] = flatList[i];
			x++;
			if (x == width)
			{
				x = 0;
				y += 1;
			}
		}
		return rectArray;
	}
}
