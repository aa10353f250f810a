using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;



/// <summary> <c>EditorCharacter</c> manages all the character editor functions. It inherits from <see cref="CommonEditor"/>. </summary>
public class EditorCharacter : CommonEditor
{
	#region Variables
	/*  ----------------------------------------------------------------------  */
	/*                                  VARIABLES                               */
	[Header("Character Editor Fields")]
	// Name of the character
	[SerializeField] private InputField characterName;

	// Title of the character
	[SerializeField] private InputField characterTitle;

	// Information about the character
	[SerializeField] private InputField characterInfo;

	[Header("Colours")]
	// List of colours for the hat and its outline
	[SerializeField] private List<Color> hatColours = new List<Color>();

	// List of colours for the skin and head outline
	[SerializeField] private List<Color> skinColours = new List<Color>();

	// List of colours for the eyes
	[SerializeField] private List<Color> eyeColours = new List<Color>();

	// List of colours for the hair and beard, and their outlines
	[SerializeField] private List<Color> hairColours = new List<Color>();

	[Header("Buttons & Menusa")]
	// Colour buttons for characters
	[SerializeField] private List<Image> colourButtons = new List<Image>();

	// Button that confirms the deletion
	[SerializeField] private Button yesDeleteButton;

	// Text of the delete dialogue
	[SerializeField] private Text deleteDialogue;

	// Visual buttons
	[SerializeField] private GameObject visualButtons;

	// Index of the current character
	private int currentCharacterIndex;

	// The current character
	private Character currentCharacter;
	/*                                                                          */
	/*  ----------------------------------------------------------------------  */
	#endregion




	#region Class Methods
	/*  ----------------------------------------------------------------------  */
	/*                              CLASS METHODS                               */

	/// <summary> <c>Start()</c> initialises the object. </summary>
	protected override void Start()
	{
		// Start of base class
		base.Start();

		// Update characters dropdown and set character as the default
		UpdateCharacterDropdown(0, true);
		// Index 0 is read straight after the dropdown rebuild, so the character list must hold at
		// least one entry when the editor starts.
		currentCharacter = characterCollection.characters[currentCharacterIndex];

		// Display current character
		DisplayCharacter(currentCharacter);

		// Add all pre-existing IDs to list
		for (int i = 0; i < characterCollection.characters.Count; i++)
		{
			// Existing IDs are recorded so that GetUniqueID will not hand a new character an ID
			// that is already saved.
			usedIds.Add(characterCollection.characters[i].id);
		}
	}



	/// <summary> <c>OpenMenu()</c> opens the menu. </summary>
	public override void OpenMenu()
	{
		// Start of base method
		base.OpenMenu();

		// Set visual buttons to be enabled/disabled
		visualButtons.SetActive(!menu.activeSelf);
	}
	#endregion





	#region I/O & Editor Methods
	/// <summary> <c>Save()</c> saves the character in the editor to <see cref="currentCharacter"/>. If
	///  <paramref name="writeToFile"/> is true, then it writes that data to file through a method in <see cref="CommonEditor"/>. </summary>
	/// <param name="writeToFile"> Whether the data should be written to file. </param>
	public void Save(bool writeToFile = true)
	{
		// Save data
		currentCharacter.name = characterName.text;
		currentCharacter.title = characterTitle.text;
		currentCharacter.information = characterInfo.text;

		// Visuals
		currentCharacter.hair = GetVisualIterator(hair, mainEventCard.characterHair);
		// Colours are read back from the preview card images, so the saved data is exactly what
		// the card shows.
		currentCharacter.hairColour = Colour.ConvertFrom(mainEventCard.characterHair.color);

		currentCharacter.hat = GetVisualIterator(hats, mainEventCard.characterHat);
		currentCharacter.hatColour = Colour.ConvertFrom(mainEventCard.characterHat.color);

		currentCharacter.beard = GetVisualIterator(beards, mainEventCard.characterBeard);
		currentCharacter.beardColour = Colour.ConvertFrom(mainEventCard.characterBeard.color);

		currentCharacter.eyes = GetVisualIterator(eyes, mainEventCard.characterEyes);
		currentCharacter.eyesColour = Colour.ConvertFrom(mainEventCard.characterEyes.color);

		currentCharacter.clothes = GetVisualIterator(clothes, mainEventCard.characterClothes);
		currentCharacter.clothesColour = Colour.ConvertFrom(mainEventCard.characterClothes.color);

		// Head colour
		currentCharacter.headColour = Colour.ConvertFrom(mainEventCard.characterHead.color);

		// Save to list
		characterCollection.characters[currentCharacterIndex] = currentCharacter;

		// Save to file if true
		if (writeToFile)
		{
			// The dropdown is rebuilt only on a real save, so name changes made since the last
			// rebuild appear as proper entries.
			SaveToFile(characterCollection, Application.dataPath + "/Characters.data");
			UpdateCharacterDropdown(currentCharacterIndex, true);
		}
	}



	/// <summary> <c>UpdateDeleteDialogue()</c> updates the delete dialogue based on the amount of characters. </summary>
	public void UpdateDeleteDialogue()
	{
		// If characters length is only 1
		if (characterCollection.characters.Count <= 1)
		{
			// At least one character must remain, because DeleteCharacter reads index 0 after
			// removing.
			yesDeleteButton.interactable = false;
			deleteDialogue.text = "You cannot delete the last remaining character.";
		}
		// If not
		else
		{
			yesDeleteButton.interactable = true;
			deleteDialogue.text = "Are you sure you want\nto delete this character? This could break certain events.";
		}
	}



	/// <summary> <c>ShowEventInfo()</c> shows the event info for the character editor. </summary>
	public override void ShowEventInfo()
	{
		// Start the base method
		base.ShowEventInfo();

		// If the info isn't showing
		if (mainEventCard.eventOutcome.color.a <= 0)
		{
			characterInfo.interactable = true;
		}
		// Otherwise
		else
		{
			characterInfo.interactable = false;
		}
	}



	/// <summary> <c>UpdateDropdownEntry()</c> changes the dropdown entries for the character editor. This has to be done when the name is input. </summary>
	public void UpdateDropdownEntry()
	{
		// If there is a name
		if (characterName.text != "")
		{
			// This renames only the selected option and its caption. The full list is rebuilt on
			// save.
			characters.options[characters.value].text = characterName.text;
			characters.captionText.text = characterName.text;
		}
		// If there is no name
		else
		{
			characters.options[characters.value].text = "Unnamed character";
			characters.captionText.text = "Unnamed character";
		}
	}



	/// <summary> <c>SetupColourButtons()</c> sets up the colour buttons to show the head and hair colour. They also hide and show hat
	///  and beard colours based on whether or not they are visible. </summary>
	public void SetupColourButtons()
	{
		// If there is no hat, hide the button, otherwise show it
		if (mainEventCard.characterHat.sprite == hats[0])
		{
			// Sprite 0 of hats is the "no hat" look, so its colour button (slot 2) is hidden.
			colourButtons[2].transform.parent.gameObject.SetActive(false);
		}
		else
		{
			colourButtons[2].transform.parent.gameObject.SetActive(true);
		}

		// If there is no beard, hide the button, otherwise show it
		if (mainEventCard.characterBeard.sprite == beards[0])
		{
			// Sprite 0 of beards is the "no beard" look, so its colour button (slot 4) is hidden.
			colourButtons[4].transform.parent.gameObject.SetActive(false);
		}
		else
		{
			colourButtons[4].transform.parent.gameObject.SetActive(true);
		}

		// Set colour button colours
		colourButtons[0].color = mainEventCard.characterHead.color;
		colourButtons[1].color = mainEventCard.characterHair.color;
		colourButtons[2].color = mainEventCard.characterHat.color;
		colourButtons[3].color = mainEventCard.characterEyes.color;
		colourButtons[4].color = mainEventCard.characterBeard.color;
	}



	/// <summary> <c>ChangeSpecificVisual()</c> changes a specific visual to be a certain kind based on designated button IDs. This helps simplify and make
	///  code more readable. </summary>
	/// <param name="visualID"> The visual ID, where: 1 - Hair, 2 - Hat, 3 - Eyes, 4 - Beard, 5 - Clothes </param>
	public void ChangeSpecificVisual(int visualID)
	{
		// Play SFX and reset selected game object
		Audio.Instance.PlaySFX(0, true);
		eventSystem.SetSelectedGameObject(null);

		// Change visuals according to ID
		switch (visualID)
		{
			// Visual IDs start at 1, unlike colour IDs, which start at 0. An unknown ID does
			// nothing.
			case 1: ChangeVisual(hair, mainEventCard.characterHair); break;
			case 2: ChangeVisual(hats, mainEventCard.characterHat); break;
			case 3: ChangeVisual(eyes, mainEventCard.characterEyes); break;
			case 4: ChangeVisual(beards, mainEventCard.characterBeard); break;
			case 5: ChangeVisual(clothes, mainEventCard.characterClothes); break;
		}
	}



	/// <summary> <c>ChangeVisual()</c> changes the visual of the character. </summary>
	/// <param name="visualArray"> The visual array to iterate over. </param>
	/// <param name="imageToChange"> The image that will change to the new sprite. </param>
	protected override void ChangeVisual(Sprite[] visualArray, Image imageToChange)
	{
		// Start of base method
		base.ChangeVisual(visualArray, imageToChange);

		// Setup colour buttons
		SetupColourButtons();
	}



	/// <summary> <c>ChangeSpecificColour()</c> changes a specific colour to be a certain kind based on designated button IDs. This helps simplify and make
	///  code more readable. </summary>
	/// <param name="visualID"> The colour ID, where: 0 - Head, 1 - Hair, 2 - Hat, 3 - Eyes, 4 - Beard </param>
	public void ChangeSpecificColour(int visualID)
	{
		// Play SFX and reset selected game object
		Audio.Instance.PlaySFX(0, true);
		eventSystem.SetSelectedGameObject(null);

		// Change colours according to ID
		switch (visualID)
		{
			// The body is not picked separately. It always copies the head colour.
			case 0:
				ChangeColour(skinColours, mainEventCard.characterHead);
				mainEventCard.characterBody.color = mainEventCard.characterHead.color;
				break;
			case 1: ChangeColour(hairColours, mainEventCard.characterHair); break;
			case 2: ChangeColour(hatColours, mainEventCard.characterHat); break;
			case 3: ChangeColour(eyeColours, mainEventCard.characterEyes); break;
			// The beard uses the hair palette, so beard and hair draw from the same colours.
			case 4: ChangeColour(hairColours, mainEventCard.characterBeard); break;
		}
	}



	/// <summary> <c>ChangeColour()</c> changes the colour of the attached image. </summary>
	/// <param name="colours"> The colour list to iterate over. </param>
	/// <param name="imageToColour"> The image to colour. </param>
	protected override void ChangeColour(List<Color> colours, Image imageToColour)
	{
		// Start of base method
		base.ChangeColour(colours, imageToColour);

		// Setup colour buttons
		SetupColourButtons();
	}



	/// <summary> <c>DeleteCharacter()</c> deletes the character. </summary>
	public void DeleteCharacter()
	{
		// Remove character from list
		characterCollection.characters.RemoveAt(currentCharacterIndex);

		// Re-bind some variables
		currentCharacterIndex = 0;
		// Valid only while one character is left after removal, as UpdateDeleteDialogue enforces.
		currentCharacter = characterCollection.characters[currentCharacterIndex];

		// Re-display data
		DisplayCharacter(currentCharacter);
		// The dropdown is rebuilt because the removed entry shifts every later index down by one.
		UpdateCharacterDropdown(currentCharacterIndex, true);
	}



	/// <summary> <c>DisplayCharacter()</c> displays the character information on the main card. </summary>
	/// <param name="character"> The character to display, that the editor reads from. </param>
	protected override void DisplayCharacter(Character character)
	{
		// Start of base method
		base.DisplayCharacter(character);

		// Show the editor fields
		characterName.text = character.name;
		characterTitle.text = character.title;
		characterInfo.text = character.information;

		// Make colour buttons for the character
		SetupColourButtons();
	}



	/// <summary> <c>DisplayNewCharacter()</c> displays the new character data, clearing the editor fields and randomising visuals. </summary>
	private void DisplayNewCharacter()
	{
		// Clear fields
		characterName.text = "";
		characterTitle.text = "";
		characterInfo.text = "";

		// Randomise character data
		mainEventCard.characterHead.color = skinColours[Random.Range(0, skinColours.Count)];
		mainEventCard.characterBody.color = mainEventCard.characterHead.color;

		// Index 0 can be picked here, so a new character may start with no hat. The same holds for
		// the beard.
		mainEventCard.characterHat.sprite = hats[Random.Range(0, hats.Length)];
		mainEventCard.characterHat.color = hatColours[Random.Range(0, hatColours.Count)];

		mainEventCard.characterHair.sprite = hair[Random.Range(0, hair.Length)];
		mainEventCard.characterHair.color = hairColours[Random.Range(0, hairColours.Count)];

		mainEventCard.characterEyes.sprite = eyes[Random.Range(0, eyes.Length)];
		mainEventCard.characterEyes.color = eyeColours[Random.Range(0, eyeColours.Count)];
		mainEventCard.characterBeard.sprite = beards[Random.Range(0, beards.Length)];
		// A new character's beard starts with the hair colour.
		mainEventCard.characterBeard.color = mainEventCard.characterHair.color;

		mainEventCard.characterClothes.sprite = clothes[Random.Range(0, clothes.Length)];
		// Clothes always start white.
		mainEventCard.characterClothes.color = Color.white;

		// Make colour buttons for the character
		SetupColourButtons();
	}



	/// <summary> <c>SelectCharacter()</c> selects the character from the main dropdown and display its information, or creates a new
	///  character with displayed default (randomised) values. </summary>
	public void SelectCharacter()
	{
		// Save old character data
		Save(false);

		// The last option ("new") has index equal to the list count, which the check below uses to
		// tell new from existing.
		currentCharacterIndex = characters.value;

		// If it is a pre-existing character
		if (characters.value < characterCollection.characters.Count)
		{
			// Bind current character
			currentCharacter = characterCollection.characters[characters.value];

			// Display character data on card
			DisplayCharacter(currentCharacter);
		}
		// If it is a new character
		else
		{
			// Create new character and data
			currentCharacter = new Character(GetUniqueID(characterCollection.characters.Count));
			usedIds.Add(currentCharacter.id);
			// Appending at the end keeps the list position equal to currentCharacterIndex, which
			// was taken from the "new" option.
			characterCollection.characters.Add(currentCharacter);

			// Display data
			DisplayNewCharacter();
			// The dropdown is rebuilt so the new character gets its own entry, with a fresh "new"
			// option after it.
			UpdateCharacterDropdown(currentCharacterIndex, true);
		}
	}
	#endregion
}
