// Stand-in for NGUI's UILabel: holds its text; with ResizeFreely its size follows the text as a fixed-width font
// of fontSize would print it (fontSize / 2 pixels a character, fontSize a line). Sends "OnTextChanged" to its
// object when the text changes.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ResizeFreely }

    private string mText = "";
    private Overflow mOverflow = Overflow.ShrinkContent;

    public int fontSize = 20;

    public string text
    {
        get { return mText; }
        set
        {
            string newText = value ?? "";
            if (newText == mText)
            {
                return;
            }
            mText = newText;
            FitToText();
            SendMessage("OnTextChanged", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; FitToText(); }
    }

    private void FitToText()
    {
        if (mOverflow != Overflow.ResizeFreely)
        {
            return;
        }
        string[] lines = mText.Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            if (line.Length > longest)
            {
                longest = line.Length;
            }
        }
        SetDimensions(Mathf.CeilToInt(longest * fontSize * 0.5f), lines.Length * fontSize);
    }
}
