/*
 * Serializable character record holding text fields plus, for each feature, an int indexing a
 * sprite array and a Colour that tints that sprite on the event card.
 */
using System;
using UnityEngine;

[Serializable]
public class Character
{
	public int id = -1;
	public string name = "";
	public string title = "";
	public string information = "";

	public int hat;
	public Colour hatColour;

	public int head;
	public Colour headColour;

	public int eyes;
	public Colour eyesColour;
	public bool animateEyes = true;

	public int beard;
	public Colour beardColour;

	public int hair;
	public Colour hairColour;

	public int clothes;
	public Colour clothesColour;

	public Character(int idNo)
	{
		id = idNo;
	}
}
