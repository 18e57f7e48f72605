/*
 * Draws a smoothed frame time and frame rate in the top-left corner on each GUI pass.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	private float deltaTime;

	private void Update()
	{
		// Moving average: each frame moves it 10% of the way toward the latest frame time,
		// steadying the readout.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	private void OnGUI()
	{
		int width = Screen.width;
		int height = Screen.height;
		GUIStyle style = new GUIStyle();
		Rect rect = new Rect(0, 0, width, height * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		// Integer sizes scale with screen height: at 1080 pixels the font is 48 and the box 21
		// high.
		style.fontSize = height * 2 / 45;
		style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
