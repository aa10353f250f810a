using System;

[Serializable]
public class Choice
{
	//The header and description.
	public string choiceText = "";
	public bool isChoiceHistorical;

	//The outcome of the choice that is displayed afterwards on the event card.
	public string choiceOutcomeText = "";

	//The sound the choice will play.
	public int choiceSound = -1;

	//Information related to game endings.
	public bool isChoiceGameEnding;
	/// <summary>
	/// Flags carried with the choice for ending handling.
	/// </summary>
	public bool assembleParliament;
	public bool dissolveParliament;

	//How much this choice affects the overall gameplay.
	public float faithAffect;
	public float populaceAffect;
	public float militaryAffect;
	public float parliamentAffect;
}
