using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared helpers for the character and event editors.
/// </summary>
public class CommonEditor : Common
{
	/// <summary>
	/// Ids are drawn from 0 to 9999, since Random.Range with ints excludes the maximum.
	/// </summary>
	const int UNIQUE_ID_MAX = 10000;
	protected List<int> usedIds = new();

	#region Interface References

	[Header("Shared Editor Interface References")]

	[SerializeField] protected Dropdown characters;
	[SerializeField] protected GameObject menu;
	[SerializeField] protected GameObject saveButton;
	[SerializeField] protected GameObject deleteButton;

	#endregion

	//Open or close the editor's saving and loading menu.
	public virtual void OpenMenu()
	{
		// Save and delete buttons are shown only while the menu is closed, so they take the
		// inverse of the menu's new state.
		menu.SetActive(!menu.activeSelf);
		saveButton.SetActive(!menu.activeSelf);
		deleteButton.SetActive(!menu.activeSelf);
	}

	//Update the menu's dropdown.
	protected void UpdateCharacterDropdown(int optionToSelect = 0, bool characterEditor = true)
	{
		//Whether a character in the dropdown is selected.
		bool isCharacterSelected = false;

		//Reset the characters.
		characters.ClearOptions();

		// The event editor puts "None" at index 0, which shifts every character one slot down; see
		// the i + 1 below.
		if (!characterEditor)
			characters.options.Add(new Dropdown.OptionData("None"));

		//Iterate through each character and add their names to the dropdown.
		for(int i = 0; i < characterCollection.characters.Count; i++)
		{
			string name = characterCollection.characters[i].name;

			//If they have a name then add them to the dropdown with it.
			if (name != "")
				characters.options.Add(new Dropdown.OptionData(name));
			else
				characters.options.Add(new Dropdown.OptionData("Unnamed character"));

			//If we are using this for the event editor and the current character has the same id as the one we want to select then select it.
			if (!characterEditor && characterCollection.characters[i].id == optionToSelect)
			{
				// Offset by one for the leading "None" option.
				characters.value = i + 1;

				if(name != "")
					characters.captionText.text = name;
				else
					characters.captionText.text = "Unnamed character";

				isCharacterSelected = true;
			}
		}

		// In the character editor optionToSelect is a list index, not an id, and it must point at
		// an existing character or the name lookup below throws.
		if (characterEditor)
		{
			//Create the option for making a new character.
			characters.options.Add(new Dropdown.OptionData("New..."));

			//Set the selected option.
			characters.value = optionToSelect;

			//Set the caption for the selected option.
			if(characterCollection.characters[optionToSelect].name != "")
				characters.captionText.text = characterCollection.characters[optionToSelect].name;
			else
				characters.captionText.text = "Unnamed character";
		}
		else
		{
			//If we didn't find a character then select none.
			if (!isCharacterSelected)
			{
				characters.value = 0;
				characters.captionText.text = "None";
			}
		}
	}

	//Get the current sprite iterator of a visual.
	protected int GetVisualIterator(Sprite[] visuals, Image visual)
	{
		// Returns -1 when the image's sprite is not in the array.
		for (int i = 0; i < visuals.Length; i++)
		{
			if (visuals[i] == visual.sprite)
				return i;
		}

		//None found.
		return -1;
	}

	//Change the sprite of an image depending on its current sprite and an array of other sprites.
	protected virtual void ChangeVisual(Sprite[] visualArray, Image imageToChange)
	{
		//Iterate through each sprite in the sprite array.
		for(int i = 0; i < visualArray.Length; i++)
		{
			//If we find a match and we haven't reached the end of the array then change it to the next sprite in the array.
			if(visualArray[i] == imageToChange.sprite && i < visualArray.Length - 1)
			{
				// Advances to the next sprite; a match on the last sprite or no match at all falls
				// through and wraps to index 0.
				imageToChange.sprite = visualArray[++i];
				return;
			}
		}

		//Change it to the first sprite in the array.
		imageToChange.sprite = visualArray[0];
	}

	//Change the colour of an image depending on its current colour and an array of predesignated colours.
	protected virtual void ChangeColour(List<Color> colours, Image imageToColour)
	{
		//Iterate through each colour in the colour list.
		for (int i = 0; i < colours.Count; i++)
		{
			//If we find a match and we haven't reached the end of the list then change it to the next colour in the list.
			if (colours[i].ToString() == imageToColour.color.ToString() && i < colours.Count - 1)
			{
				imageToColour.color = colours[++i];
				return;
			}
		}

		//Change it to the first colour in the list.
		imageToColour.color = colours[0];
	}

	#region Event Editor

	//Get a unique ID.
	protected int GetUniqueID(int count)
	{
		int uniqueId = 0;

		// Gives up with -1 once count reaches 9999, before the 10000-id range is close to full,
		// because the retry loop below would otherwise keep running for a long time.
		if (count < 9999)
		{
			do
			{
				// Redraws until the id is not in usedIds, so callers must keep usedIds current.
				uniqueId = Random.Range(0, UNIQUE_ID_MAX);
			}
			while (usedIds.Contains(uniqueId));
		}
		else
		{
			return -1;
		}
			
		return uniqueId;
	}

	#endregion
}
