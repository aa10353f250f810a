using UnityEngine;
using UnityEngine.UI;





/// <summary> <c>EditorChoice</c> stores all choice information for the event editor. </summary>
public class EditorChoice : MonoBehaviour
{
	#region Variables
	/*  ----------------------------------------------------------------------  */
	/*                                  VARIABLES                               */
	// Choice text
	[SerializeField] private InputField choiceText;

	// Choice outcome text
	[SerializeField] private InputField choiceOutcomeText;

	// Is historical
	[SerializeField] private Toggle isHistorical;

	// Is game ending
	[SerializeField] private Toggle isEnding;

	// Assemble parliament
	[SerializeField] private Toggle assemblesParliament;

	// Dissolve parliament
	[SerializeField] private Toggle dissolvesParliament;

	// Effect sliders
	[SerializeField] private Slider effectOnChurch;
	[SerializeField] private Slider effectOnPopulace;
	[SerializeField] private Slider effectOnMilitary;
	[SerializeField] private Slider effectOnParliament;

	// Effect texts
	[SerializeField] private Text[] effectValues;



	// Private, constant modifier to change displayed effect values
	private const float MODIFIER = 10;
	/*                                                                          */
	/*  ----------------------------------------------------------------------  */
	#endregion





	#region I/O 
	/*  ------------------------------------------------------------------------------  */
	/*                                  I/O METHODS                                     */

	/// <summary> <c>LoadIn()</c> loads in the information to the editor. </summary>
	/// <param name="choice"> The choice object to read from. </param>
	public void LoadIn(Choice choice)
	{
		// Text and toggle values are copied straight across. Read() performs the exact reverse.
		choiceText.text = choice.choiceText;
		choiceOutcomeText.text = choice.choiceOutcomeText;

		isHistorical.isOn = choice.isChoiceHistorical;
		isEnding.isOn = choice.isChoiceGameEnding;
		assemblesParliament.isOn = choice.assembleParliament;
		dissolvesParliament.isOn = choice.dissolveParliament;

		// Effect override
		effectOnChurch.value = choice.faithAffect * MODIFIER;
		// Stored effects are scaled by MODIFIER for the slider. For example, a stored 0.5 shows as
		// 5.
		effectOnPopulace.value = choice.populaceAffect * MODIFIER;
		effectOnMilitary.value = choice.militaryAffect * MODIFIER;
		effectOnParliament.value = choice.parliamentAffect * MODIFIER;
	}



	/// <summary> <c>Read()</c> reads the information from the editor and returns it. </summary>
	/// <returns> Returns the information as a <see cref="Choice"/> object. </returns>
	public Choice Read()
	{
		// Create choice and assign visual values
		Choice returnChoice = new Choice
		{
			choiceText = choiceText.text,
			choiceOutcomeText = choiceOutcomeText.text,
			isChoiceHistorical = isHistorical.isOn,
			isChoiceGameEnding = isEnding.isOn,
			assembleParliament = assemblesParliament.isOn,
			dissolveParliament = dissolvesParliament.isOn,

			// Effect override
			faithAffect = effectOnChurch.value / MODIFIER,
			populaceAffect = effectOnPopulace.value / MODIFIER,
			militaryAffect = effectOnMilitary.value / MODIFIER,
			parliamentAffect = effectOnParliament.value / MODIFIER
		};

		// Slider values are divided back by MODIFIER. For example, a slider at 5 is stored as 0.5,
		// so load and read round-trip.
		return returnChoice;
	}



	/// <summary> <c>UpdateEffectValues()</c> updates the effect values from whatever the sliders are set to. </summary>
	public void UpdateEffectValues()
	{
		// The labels show the scaled slider value, such as 5 rather than the stored 0.5.
		effectValues[0].text = effectOnChurch.value + "";
		effectValues[1].text = effectOnPopulace.value + "";
		effectValues[2].text = effectOnMilitary.value + "";
		effectValues[3].text = effectOnParliament.value + "";
	}
	/*                                                                              */
	/*  ------------------------------------------------------------------------------  */
	#endregion
}
