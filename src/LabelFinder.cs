using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Logs every distinct label text under this object, including inactive ones, comma-separated.
/// </summary>
public class LabelFinder : MonoBehaviour
{
	private void Start()
	{
		UILabel[] componentsInChildren = base.GetComponentsInChildren<UILabel>(true);
		StringBuilder stringBuilder = new StringBuilder();
		foreach (UILabel uilabel in componentsInChildren)
		{
			if (!this.labels.Contains(uilabel.text))
			{
				stringBuilder.Append(uilabel.text);
				stringBuilder.Append(", ");
				this.labels.Add(uilabel.text);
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
