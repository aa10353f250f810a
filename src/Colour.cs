using System;
using UnityEngine;

[Serializable]
public class Colour
{
	public float r;
	public float g;
	public float b;

	//Convert this Colour object to a Unity Colour.
	public Color ConvertTo()
	{
		// The Color constructor with three values sets alpha to 1, so any transparency is lost in
		// a round trip.
		return new Color(r, g, b);
	}

	//Create a Colour object from a Unity colour.
	public static Colour ConvertFrom(Color color)
	{
		return new Colour(color.r, color.g, color.b);
	}

	public Colour(float red, float green, float blue)
	{
		r = red;
		g = green;
		b = blue;
	}
}
