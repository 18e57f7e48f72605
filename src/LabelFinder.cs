/*
 * Logs, once at Start, the distinct texts of every UILabel under this object, inactive ones
 * included, as one comma-separated line, and logs a message for each repeated text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LabelFinder : MonoBehaviour
{
	private void Start()
	{
		UILabel[] childLabels = GetComponentsInChildren<UILabel>(true);
		StringBuilder stringBuilder = new StringBuilder();
		foreach (UILabel label in childLabels)
		{
			if (!this.labels.Contains(label.text))
			{
				stringBuilder.Append(label.text);
				stringBuilder.Append(", ");
				this.labels.Add(label.text);
			}
			else
			{
				Debug.Log("Found Duplicate");
			}
		}
		Debug.Log(stringBuilder.ToString());
	}

	private List<string> labels = new List<string>();
}
