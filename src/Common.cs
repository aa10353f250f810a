using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Base for the game and editor screens: loads characters, events and the save once on Start and
/// draws characters onto the main event card.
/// </summary>
public class Common : MonoBehaviour
{
	protected CharacterCollection characterCollection;
	protected EventCollection eventCollection;
	protected Animator animator;
	/// <summary>
	/// JsonUtility.FromJson replaces this whole object when Save.data parses, so nothing set on it
	/// before LoadSaveGame survives.
	/// </summary>
	protected Save saveGame = new(); //Create a new instance of the save game. If a save file is found it will be overridden with the one from the file.

	#region Sprite References

	[Header("Character and Background Sprites")]

	[SerializeField] protected Sprite[] heads;
	[SerializeField] protected Sprite[] eyes;
	[SerializeField] protected Sprite[] hair;
	[SerializeField] protected Sprite[] beards;
	[SerializeField] protected Sprite[] hats;
	[SerializeField] protected Sprite[] clothes;
	[SerializeField] protected Sprite[] eventBackgrounds;

	#endregion

	#region Interface References

	[SerializeField] protected Text eventName;
	[SerializeField] protected Text eventDetail;
	[SerializeField] protected EventCard mainEventCard;

	[Header("Shared Main Interface References")]

	[SerializeField] protected GameObject choices;

	[Header("Other")]

	[SerializeField] protected EventSystem eventSystem;

	#endregion

	/// <summary>
	/// Empty by default, so load failures stay silent unless a subclass overrides this.
	/// </summary>
	protected virtual void ShowError(string errorMessageText) { }

	protected virtual void Start()
	{
		//Get the animator.
		animator = GetComponent<Animator>();

		//Load the characters and events.
		LoadCharacters();
		// Characters and events load before the save so later checks such as CheckSave can compare
		// seen endings against the events.
		LoadEvents();

		//Load the save game.
		LoadSaveGame();
	}

	//Display a character onto an event card.
	protected virtual void DisplayCharacter(Character character)
	{
		//Set the name.
		if (eventName)
			eventName.text = character.name;

		//Set the title.
		if (eventDetail)
			eventDetail.text = character.title;

		//Set the information.
		if (mainEventCard.eventOutcome)
			mainEventCard.eventOutcome.text = character.information;

		//Enable the character and cover display components.
		mainEventCard.displayedCharacter.SetActive(true);
		mainEventCard.eventHalfShadow.SetActive(true);

		// Each part index is used unchecked as an array index, so a character file value outside
		// the serialized sprite arrays throws here.
		mainEventCard.characterHead.sprite = heads[character.head];
		mainEventCard.characterHead.color = character.headColour.ConvertTo();
		// The body reuses the head colour, so skin tone always matches between head and body.
		mainEventCard.characterBody.color = mainEventCard.characterHead.color;
		mainEventCard.characterBeard.sprite = beards[character.beard];
		mainEventCard.characterBeard.color = character.beardColour.ConvertTo();
		mainEventCard.characterHat.sprite = hats[character.hat];
		mainEventCard.characterHat.color = character.hatColour.ConvertTo();
		mainEventCard.characterEyes.sprite = eyes[character.eyes];
		mainEventCard.characterEyes.color = character.eyesColour.ConvertTo();
		mainEventCard.characterHair.sprite = hair[character.hair];
		mainEventCard.characterHair.color = character.hairColour.ConvertTo();
		mainEventCard.characterClothes.sprite = clothes[character.clothes];
		mainEventCard.characterClothes.color = character.clothesColour.ConvertTo();
	}

	//Method to save the object to the specified file path.
	protected void SaveToFile(object obj, string filePath)
	{
		//Convert the object to JSON format for writing to file.
		string json = JsonUtility.ToJson(obj, true);

		//If the file is not there then create it.
		if (!File.Exists(filePath))
			File.Create(filePath).Dispose();

		//Write the JSON string to the file.
		File.WriteAllText(filePath, json);
	}

	protected void LoadCharacters()
	{
		try
		{
			//Read the character JSON data from the file at the file path and parse it as an object.
			using (StreamReader readFile = new StreamReader(Application.dataPath + "/Characters.data"))
			{
				//Get the file contents.
				string fileJSON = readFile.ReadToEnd();

				//Parse the data.
				try
				{
					// If parsing throws, characterCollection keeps its previous value, which is
					// null on first load.
					characterCollection = JsonUtility.FromJson<CharacterCollection>(fileJSON);
				}
				catch
				{
					ShowError("Error reading character data file. Please check that the file is properly formatted.");
				}
			}
		}
		catch (FileNotFoundException)
		{
			ShowError("Character data file not found.");
		}
	}

	public virtual void ShowEventInfo()
	{
		Audio.Instance.PlaySFX(0);
		eventSystem.SetSelectedGameObject(null);

		// The alpha of the outcome text tells which animator state is showing: transparent means
		// the info view is closed, so open it and hide the choices.
		if (mainEventCard.eventOutcome.color.a <= 0)
		{
			animator.SetInteger("State", 1);

			if (choices)
				choices.SetActive(false);
		}
		else
		{
			animator.SetInteger("State", 0);

			if (choices)
				choices.SetActive(true);
		}
	}

	private void LoadEvents()
	{
		try
		{
			//Read the event JSON data from the file at the file path and parse it as an EventCollection object.
			using (StreamReader readFile = new StreamReader(Application.dataPath + "/Events.data"))
			{
				//Get the file contents.
				string fileJSON = readFile.ReadToEnd();

				//Parse the data.
				try
				{
					eventCollection = JsonUtility.FromJson<EventCollection>(fileJSON);
				}
				catch
				{
					ShowError("Error reading event data file. Please check that the file is properly formatted.");
				}
			}
		}
		catch (FileNotFoundException)
		{
			ShowError("Event data file not found.");
		}
	}

	/// <summary>
	/// Returns the month name with a trailing space so the year can be appended directly, e.g. 3
	/// gives "March ". Values outside 1 to 12 give an empty string.
	/// </summary>
	protected string ConvertMonth(int currentMonth)
	{
		switch (currentMonth)
		{
			case 1:
				return "January ";
			case 2:
				return "February ";
			case 3:
				return "March ";
			case 4:
				return "April ";
			case 5:
				return "May ";
			case 6:
				return "June ";
			case 7:
				return "July ";
			case 8:
				return "August ";
			case 9:
				return "September ";
			case 10:
				return "October ";
			case 11:
				return "November ";
			case 12:
				return "December ";
			default:
				return "";
		}
	}

	protected void CheckSave()
	{
		//Delete any endings from the save game that are not endings in the event collection.
		for (int i = 0; i < saveGame.endingsSeen.Count; i++)
		{
			// FindIndex returns the list position, not an event id; -1 means the seen ending no
			// longer exists.
			int eventId = eventCollection.events.FindIndex(x => x.id == saveGame.endingsSeen[i]);

			if (eventId != -1)
			{
				// Keeps only ids whose event still has at least one game-ending choice.
				if (saveGame.endingsSeen[i] == eventCollection.events[eventId].id && (!eventCollection.events[eventId].IsTotalEnding() && !(eventCollection.events[eventId].leftChoice.isChoiceGameEnding || eventCollection.events[eventId].rightChoice.isChoiceGameEnding)))
				{
					saveGame.endingsSeen.RemoveAt(i);
					// Step back after RemoveAt so the element that shifted into slot i is not
					// skipped.
					i--;
				}
			}
			else
			{
				saveGame.endingsSeen.RemoveAt(i);
				i--;
			}
		}
	}

	protected void LoadSaveGame()
	{
		try
		{
			//Read the save JSON data from the file at the file path and parse it as an object.
			using (StreamReader readFile = new StreamReader(Application.dataPath + "/Save.data"))
			{
				//Get the file contents.
				string fileJSON = readFile.ReadToEnd();

				//Parse the data.
				try
				{
					// Any read or parse failure is ignored, leaving the fresh empty Save in place.
					saveGame = JsonUtility.FromJson<Save>(fileJSON);
				}
				catch { }
			}
		}
		catch { }
	}
}
