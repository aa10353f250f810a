using System;
using System.Collections.Generic;

[Serializable]
public class Save
{
	public List<int> endingsSeen = new();

	/// <summary>
	/// True once any ending has been recorded, so CheckSave removing every entry resets it.
	/// </summary>
	public bool gameFTUEDone { get { return endingsSeen.Count > 0; } } //Whether the player has completed a game.
}
