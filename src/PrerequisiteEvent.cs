using System;

[Serializable]
public class PrerequisiteEvent
{
	public int eventId = -1000;
	public bool choiceMatters = true;
	/// <summary>
	/// 'l' for the left choice; other code may use another letter for the right.
	/// </summary>
	public char choice = 'l'; //Just the letter L.
}
