/*
 * Stores a colour as hue in degrees, saturation, lightness and alpha, converting to and from Unity
 * Color; the implicit operators let either type be assigned to the other.
 */
using UnityEngine;
	
public struct HSLColor
{
	public float h;
	public float s;
	public float l;
	public float a;
	
	public HSLColor (float h, float s, float l, float a)
	{
		this.h = h;
		this.s = s;		
		this.l = l;
		this.a = a;			
	}
	
	public HSLColor (float h, float s, float l)
	{
		this.h = h;
		this.s = s;		
		this.l = l;
		this.a = 1f;
	}
	
	public HSLColor(Color c)
	{
		HSLColor temp = FromRGBA (c);
		this.h = temp.h;
		this.s = temp.s;		
		this.l = temp.l;
		this.a = temp.a;	
	}
	
	public static HSLColor FromRGBA (Color c)
	{
		float h, s, l, delta;
		float a = c.a;
		
		float colorMax, colorMin;
		
		colorMin = Mathf.Min (Mathf.Min (c.r, c.g), c.b);
		colorMax = Mathf.Max (Mathf.Max (c.r, c.g), c.b);		
		l = (colorMin + colorMax) / 2; 	// Lum
		
		// Greys have no hue or saturation, so both are set to 0.
		if (colorMin == colorMax) {
			s = 0f;
			h = 0f;
		} else {
			delta = colorMax - colorMin;
				
			if (l <= 0.5f) {
				s = delta / (colorMax + colorMin); // Saturation
			} else {
				s = delta / (2f - (colorMax + colorMin)); // Saturation
			}				
			
			h = 0f;
			
			if (c.r == colorMax) {
				h = (c.g - c.b) / delta;//Hue
			} else if (c.g == colorMax) {
				h = 2f + (c.b - c.r) / delta;//Hue
			} else if (c.b == colorMax) {
				h = 4f + (c.r - c.g) / delta;//Hue
			}
			
			// Scaling by 60 gives degrees and Repeat wraps negatives: (1, 0, 0.5) gives -0.5, so
			// -30, stored as 330.
			h = Mathf.Repeat (h * 60f, 360f);			
		}
		
		return new HSLColor (h, s, l, a);
	}
	
	public Color ToRGBA ()
	{
		float h, s, l, a;
		
		h = this.h;
		s = this.s;
		l = this.l;
		a = this.a;

		float r, g, b;
		float temp1, temp2;
		
		// temp2 is the upper and temp1 the lower channel bound; Value interpolates between them by
		// hue. Example: h 0, s 1, l 0.5 gives bounds 0 and 1 and the colour (1, 0, 0).
		if (l <= 0.5f) {
			temp2 = l * (1 + s);
		} else {
			temp2 = l + s - l * s;
		}
		
		temp1 = 2 * l - temp2;
		
		if (s == 0) {
			r = l;
			b = l;
			g = l;
		} else {
			r = Value (temp1, temp2, h + 120);
			g = Value (temp1, temp2, h);
			b = Value (temp1, temp2, h - 120);
		}
		
		return new Color (r, g, b, a);
	}
	
	private static float Value (float n1, float n2, float hue)
	{
		hue = Mathf.Repeat (hue, 360f);
		
		// Piecewise ramp over 360 degrees: rising from 0 to 60, high until 180, falling until 240,
		// low after that.
		if (hue < 60f) {
			return (n1 + (n2 - n1) * hue / 60f);
		} else if (hue < 180f) {
			return n2;
		} else if (hue < 240f) {
			return n1 + (n2 - n1) * (240f - hue) / 60f;
		} else {
			return n1;
		}
	}
	
	public static implicit operator HSLColor(Color src)
	{
		return HSLColor.FromRGBA(src);
	}
	
	public static implicit operator Color(HSLColor src)
	{
		return src.ToRGBA();
	}
}
