using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;





/// <summary> <c>EditorEvent</c> manages all the event editor fields. It inherits from <see cref="CommonEditor"/>. </summary>
public class EditorEvent : CommonEditor
{
	#region Variables
	/*  ----------------------------------------------------------------------  */
	/*                                  VARIABLES                               */
	[Header("Event Editor Fields")]
	// List of event choices and the dropdown that shows them
	[SerializeField] private Dropdown eventsDropdown;

	// Name of the event
	[SerializeField] private InputField eventEditorName;

	// Event subtitle
	[SerializeField] private InputField eventEditorDetail;

	// Information about the event
	[SerializeField] private InputField eventEditorInfo;

	// Event question
	[SerializeField] private InputField eventEditorQuestion;

	// Placeholders for the event editor
	[SerializeField] private Text eventEditorNamePlaceholder;
	[SerializeField] private Text eventEditorDetailPlaceholder;
	[SerializeField] private Text eventEditorInfoPlaceholder;
	
	// Input field for events
	[SerializeField] private InputField eventEditorYear;
	[SerializeField] private Dropdown eventEditorMonth;
	[SerializeField] private Toggle eventEditorOverride;
	[SerializeField] private Toggle eventEditorSpecial;
	[SerializeField] private Dropdown[] eventEditorPrereqDropdown;
	[SerializeField] private Text[] eventEditorPrereqButton;

	// Different choices
	[SerializeField] private EditorChoice eventLeftChoice;
	[SerializeField] private EditorChoice eventRightChoice;

	[Header("Game Settings Fields")]
	// Initial year
	[SerializeField] private InputField initialYearInputField;
	[SerializeField] private Dropdown initialMonthDropdown;
	[SerializeField] private Dropdown initialEventDropdown;

	[Header("Colours")]
	// List of colours for the different backgrounds
	[SerializeField] private List<Color> backgroundColours = new List<Color>();

	[Header("Buttons & Menus")]
	// Game options button for powers
	[SerializeField] private GameObject gameOptionsButton;

	// Button that confirms the deletion
	[SerializeField] private Button yesDeleteButton;

	// Text of the delete dialogue
	[SerializeField] private Text deleteDialogue;

	// Visual buttons
	[SerializeField] private GameObject visualButton;

	// Current colour button
	[SerializeField] private Image colourButton;

	// Index of the current event
	private int currentEventIndex;

	// The current event
	private Event currentEvent;
	/*                                                                          */
	/*  ----------------------------------------------------------------------  */
	#endregion





	#region Class Methods
	/*  ----------------------------------------------------------------------  */
	/*                                  CLASS METHODS                               */

	/// <summary> <c>Start()</c> initialises the object. </summary>
	protected override void Start()
	{
		// Start of base class
		base.Start();

		// Sort events to ensure they are all right
		eventCollection.events.Sort();

		// Set game setting fields
		initialYearInputField.text = "" + eventCollection.initialYear;
		// The month is stored as 1 to 12 but the dropdown is zero-based. Save adds the 1 back.
		initialMonthDropdown.value = eventCollection.initialMonth - 1;

		// Bind event
		currentEvent = eventCollection.events[currentEventIndex];

		// Update all event dropdowns and display event info
		UpdateAllEventsDropdowns(0);
		DisplayEvent(currentEvent);
		// Called again after DisplayEvent so the character dropdown reflects the event's stored
		// character ID.
		UpdateCharacterDropdown(currentEvent.eventCharacterId, false);

		// Add all pre-existing IDs to list
		for (int i = 0; i < eventCollection.events.Count; i++)
		{
			// Existing IDs are recorded so that GetUniqueID will not reuse one for a new event.
			usedIds.Add(eventCollection.events[i].id);
		}
	}



	/// <summary> <c>OpenMenu()</c> opens the menu. </summary>
	public override void OpenMenu()
	{
		// Start of base method
		base.OpenMenu();

		// Set game event fields to be enabled/disabled
		eventsDropdown.gameObject.SetActive(!menu.activeSelf);
		// The event-only controls are hidden whenever the menu is open and shown when it closes.
		choices.SetActive(!menu.activeSelf);
		gameOptionsButton.SetActive(!menu.activeSelf);
		visualButton.SetActive(!menu.activeSelf);
	}
	#endregion





	#region EditorMethods
	/*  ------------------------------------------------------------------------------  */
	/*                                  EDITOR METHODS                                  */

	/// <summary> <c>UpdateDropdownEntries()</c> changes the dropdown entries for the event editor. This has to be done when the name is input. </summary>
	public void UpdateDropdownEntries()
	{
		// If there is a name or a year
		if (eventEditorName.text != "" || eventEditorYear.text != "" || eventEditorMonth.value != 0)
		{
			// The month text is joined directly before the year. For example, month option "Mar",
			// year 1660 and name "X" give "Mar1660, X". Month value 0 counts as no month.
			string dropdownOption =
				(eventEditorMonth.value != 0 ? eventEditorMonth.options[eventEditorMonth.value].text : "")
				+ (eventEditorYear.text != "" ? eventEditorYear.text + ", " : "")
				+ eventEditorName.text;

			eventsDropdown.options[eventsDropdown.value].text = dropdownOption;
			eventsDropdown.captionText.text = dropdownOption;
		}
		// If there is no name
		else
		{
			eventsDropdown.options[eventsDropdown.value].text = "Unnamed event";
			eventsDropdown.captionText.text = "Unnamed event";
		}
	}
	/*                                                                              */
	/*  ------------------------------------------------------------------------------  */
	#endregion
			




	#region I/O 
	/*  ------------------------------------------------------------------------------  */
	/*                                  I/O METHODS                                     */

	/// <summary> <c>Save()</c> saves the event in the editor to <see cref="currentEvent"/> and each event data on the editor screen <see cref="Event"/>. If
	///  <paramref name="writeToFile"/> is true, then it writes that data to file through a method in <see cref="CommonEditor"/>. </summary>
	/// <param name="writeToFile"> Whether the data should be written to file. Default is true. </param>
	public void Save(bool writeToFile = true)
	{
		// Save settings, bind year ID if valid
		if (!int.TryParse(initialYearInputField.text, out eventCollection.initialYear)) eventCollection.initialYear = 1653;
		// The dropdown index is zero-based, so 1 is added to store months as 1 to 12.
		eventCollection.initialMonth = initialMonthDropdown.value + 1;
		// -1000 is passed as the excluded ID here, matching the call that built the initial-event
		// dropdown, so option indices map to the same events.
		eventCollection.initialEvent = eventCollection.FindEventID(initialEventDropdown.value, -1000, true);
		
		// Save event name, details and info from input fields
		currentEvent.name = eventEditorName.text;
		currentEvent.details = eventEditorDetail.text;
		currentEvent.information = eventEditorInfo.text;
		currentEvent.question = eventEditorQuestion.text;

		// Event year
		if (!int.TryParse(eventEditorYear.text, out currentEvent.year)) currentEvent.year = 0;
		currentEvent.month = eventEditorMonth.value;

		// Character
		if (mainEventCard.displayedCharacter.activeSelf)
		{
			// Option 0 of the character dropdown is "None", so the list index is one less than the
			// option.
			currentEvent.eventCharacterId = characterCollection.characters[characters.value - 1].id;
		}
		else
		{
			// -1000 marks an event with no character, the same value SelectCharacter uses.
			currentEvent.eventCharacterId = -1000;
		}

		// Save choices, using editor script from each choice
		currentEvent.leftChoice = eventLeftChoice.Read();
		currentEvent.rightChoice = eventRightChoice.Read();

		// If the event is a power ending
		if (eventCollection.IsPowerEnding(currentEvent.id))
		{
			// Power endings always end the game
			currentEvent.leftChoice.isChoiceGameEnding = true;
			currentEvent.rightChoice.isChoiceGameEnding = true;
		}

		// Effect override, change sprite and background
		currentEvent.overrideEventDataWithCharacterData = eventEditorOverride.isOn;
		currentEvent.excludeFromLists = eventEditorSpecial.isOn;
		currentEvent.background = GetVisualIterator(eventBackgrounds, mainEventCard.eventBackground);
		currentEvent.backgroundColour = Colour.ConvertFrom(mainEventCard.eventBackground.color);

		// Prerequisites
		currentEvent.prerequisiteEvents = GetPrereqs();

		// Save to list
		eventCollection.events[currentEventIndex] = currentEvent;

		// Save to file if true
		if (writeToFile)
		{
			SaveToFile(eventCollection, Application.dataPath + "/Events.data");
			UpdateAllEventsDropdowns(currentEventIndex);
		}
	}



	/// <summary> <c>ShowEventInfo()</c> shows the event info for the event editor. </summary>
	public override void ShowEventInfo()
	{
		// Start the base method
		base.ShowEventInfo();

		// If the info isn't showing
		if (mainEventCard.eventOutcome.color.a <= 0)
		{
			characters.interactable = false;
			eventEditorInfo.interactable = true;
		}
		// Otherwise
		else
		{
			characters.interactable = true;
			eventEditorInfo.interactable = false;
		}
	}



	/// <summary> <c>UpdateDeleteDialogue()</c> updates the delete dialogue based on the amount of events in the event
	///  collection. </summary>
	public void UpdateDeleteDialogue()
	{
		// If events length is only 1
		if (eventCollection.events.Count <= 1)
		{
			// At least one event must remain, because DeleteEvent reads index 0 after removing.
			yesDeleteButton.interactable = false;
			deleteDialogue.text = "You cannot delete the last remaining event.";
		}
		// If this event is a power ending
		else if (eventCollection.IsPowerEnding(currentEvent.id))
		{
			// Power endings are protected from deletion here. Save also forces both of their
			// choices to end the game.
			yesDeleteButton.interactable = false;
			deleteDialogue.text = "You cannot delete power imbalance endings.";
		}
		// If not
		else
		{
			yesDeleteButton.interactable = true;
			deleteDialogue.text = "Are you sure you want\nto delete this event? This could break other events.";
		}
	}

	/// <summary> <c>SetPrereqs</c> sets the prerequisites base on theose supplied. </summary>
	/// <param name="prereqs"> The prerequisite event array. </param>
	private void SetPrereqs(PrerequisiteEvent[] prereqs)
	{
		// If none, set to the nothing choice
		if (prereqs == null || prereqs.Length == 0)
		{
			eventEditorPrereqDropdown[0].value = 0;
			eventEditorPrereqDropdown[1].value = 0;
		}
		// If some are found
		else
		{
			for (int i = 0; i < prereqs.Length; i++)
			{
				if (prereqs[i] == null)
				{
					eventEditorPrereqDropdown[i].value = 0;
				}
				else if (eventEditorPrereqDropdown[i].value != -1000)
				{
					// The prerequisite dropdowns start with "None", so the event position is
					// shifted up by one.
					eventEditorPrereqDropdown[i].value = eventCollection.FindEventIterator(prereqs[i].eventId, currentEvent.id, true) + 1;

					if (prereqs[i].choiceMatters)
					{
						if (prereqs[i].choice == 'l')
						{
							eventEditorPrereqButton[i].text = "Left";
						}
						else
						{
							eventEditorPrereqButton[i].text = "Right";
						}
					}
					else
					{
						eventEditorPrereqButton[i].text = "Any";
					}
					
					if (i == 2) break;
				}
			}
		}
	}



	/// <summary> <c>GetPrereqs</c> gets the prerequisites and returns an array. If there are none it will return null. </summary>
	/// <returns> Returns the array of prerequisities, null if there are none. </returns>
	private PrerequisiteEvent[] GetPrereqs()
	{
		// When both slots are "None" the result is null rather than an empty array. Readers must
		// handle null, and also null entries in a non-null array.
		if (eventEditorPrereqDropdown[0].value == 0 && eventEditorPrereqDropdown[1].value == 0)
		{
			return null;
		}
		else
		{
			// The array always has two slots, one per dropdown. A slot left at "None" stays null.
			PrerequisiteEvent[] returnValue = new PrerequisiteEvent[2];

			for (int i = 0; i < eventEditorPrereqDropdown.Length; i++)
			{
				if (eventEditorPrereqDropdown[i].value != 0)
				{
					// Create prereq event and find index
					returnValue[i] = new PrerequisiteEvent();
					// Subtracting 1 undoes the "None" offset. The current event's ID is passed
					// because the prerequisite dropdown omits that event, which shifts later
					// positions.
					returnValue[i].eventId = eventCollection.FindEventID(eventEditorPrereqDropdown[i].value - 1, currentEvent.id, true);

					// Any button text other than "Left" or "Right" is saved as "choice does not
					// matter".
					switch (eventEditorPrereqButton[i].text)
					{
						case "Left":
							returnValue[i].choiceMatters = true;
							returnValue[i].choice = 'l';
							break;
						case "Right":
							returnValue[i].choiceMatters = true;
							returnValue[i].choice = 'r';
							break;
						default:
							returnValue[i].choiceMatters = false;
							break;
					}
				}
				else
				{
					returnValue[i] = null;
				}
			}

			return returnValue;
		}
	}



	/// <summary> <c>SetPrereqChoice</c> sets the choice dependency for the prerequisite. </summary>
	/// <param name="button"> The button. </param>
	public void SetPrereqChoice(int button)
	{
		// Each press cycles Left, then Right, then Any, then back to Left. Any other text is left
		// unchanged.
		switch (eventEditorPrereqButton[button].text)
		{
			case "Left": eventEditorPrereqButton[button].text = "Right"; break;
			case "Right": eventEditorPrereqButton[button].text = "Any"; break;
			case "Any": eventEditorPrereqButton[button].text = "Left"; break;
		}
	}



	/// <summary> <c>DisplayEvent()</c> displays the event information on the main card. </summary>
	/// <param name="eventToDisplay"> The event that the editor reads from. </param>
	/// <param name="randomCharacter"> Whether the character should be randomised. </param>
	private void DisplayEvent(Event eventToDisplay, bool randomCharacter = false)
	{
		// Update event's character dropdown
		UpdateCharacterDropdown(currentEvent.eventCharacterId, false);

		// Run the select event function
		SelectCharacter();

		// Show the editor fields
		eventEditorName.text = currentEvent.name;
		eventEditorDetail.text = currentEvent.details;
		eventEditorInfo.text = currentEvent.information;
		eventEditorQuestion.text = currentEvent.question;
		// A year of 0 means "no year" and shows as an empty field.
		eventEditorYear.text = currentEvent.year != 0 ? "" + currentEvent.year : "";
		eventEditorMonth.value = currentEvent.month;

		// Display choices
		eventLeftChoice.LoadIn(currentEvent.leftChoice);
		eventRightChoice.LoadIn(currentEvent.rightChoice);

		// Read in checkboxes
		eventEditorOverride.isOn = currentEvent.overrideEventDataWithCharacterData;
		eventEditorSpecial.isOn = currentEvent.excludeFromLists;

		// Load sprite and background colour
		mainEventCard.eventBackground.sprite = eventBackgrounds[currentEvent.background];
		// The stored background must be a valid index into eventBackgrounds.
		mainEventCard.eventBackground.color = currentEvent.backgroundColour.ConvertTo();
		// The colour button mirrors the background so it shows the current colour.
		colourButton.color = mainEventCard.eventBackground.color;
		
		// Set prereqs on editor
		SetPrereqs(currentEvent.prerequisiteEvents);
	}



	/// <summary> <c>SelectEvent()</c> selects the event from the main dropdown and display its information, or creates a new
	///  event with displayed default values. </summary>
	public void SelectEvent()
	{
		// Save old event data
		Save(false);
		// The index is set before the branch. The "New..." option's index equals the event count.
		currentEventIndex = eventsDropdown.value;

		// If it is a pre-existing event
		if (eventsDropdown.value < eventCollection.events.Count)
		{
			// Bind current event
			currentEvent = eventCollection.events[eventsDropdown.value];

			// Display event data on card
			DisplayEvent(currentEvent);

			// Update dropdowns, except the main one
			UpdateAllEventsDropdowns(currentEventIndex, true);
		}
		// If it is a new event
		else
		{
			// Create new event and data
			currentEvent = new Event(GetUniqueID(eventCollection.events.Count));
			usedIds.Add(currentEvent.id);
			// Appending at the end keeps the list position equal to currentEventIndex, which was
			// taken from the "New..." option.
			eventCollection.events.Add(currentEvent);

			// Display data
			DisplayEvent(currentEvent);

			// Update dropdowns
			UpdateAllEventsDropdowns(currentEventIndex);
		}
	}



	/// <summary> <c>DeleteEvent()</c> deletes the event. </summary>
	public void DeleteEvent()
	{
		// Remove event from list
		eventCollection.events.RemoveAt(currentEventIndex);

		// Re-bind some variables
		currentEventIndex = 0;
		// Valid only while one event is left after removal, as UpdateDeleteDialogue enforces.
		currentEvent = eventCollection.events[currentEventIndex];

		// Re-display data
		DisplayEvent(currentEvent);
		// All dropdowns are rebuilt because the removal shifts later indices and may remove a
		// prerequisite target.
		UpdateAllEventsDropdowns(currentEventIndex);
	}



	/// <summary> <c>SelectCharacter()</c> selects the character from the main dropdown and display its information on the current event on the editor screen. </summary>
	public void SelectCharacter()
	{
		// 0 of the dropdown or -1000 character ID means they don't have a character
		if (characters.value != 0 && characters.value <= characterCollection.characters.Count)
		{
			// Option 0 is "None", so the list index is the option minus 1. The check above keeps
			// it within range.
			Character character = characterCollection.characters[characters.value - 1];
			currentEvent.eventCharacterId = character.id;
			DisplayCharacter(character);
		}
		// If character dropdown is set to None
		else
		{
			// Choosing "None" also clears the event's character ID, not just the preview.
			currentEvent.eventCharacterId = -1000;
			mainEventCard.displayedCharacter.SetActive(false);
			mainEventCard.eventHalfShadow.SetActive(false);

			// With no character, the placeholders fall back to generic prompts instead of the
			// character's own text.
			eventEditorNamePlaceholder.text = "Enter event name here...";
			eventEditorDetailPlaceholder.text = "Enter event subtitle here...";
			eventEditorInfoPlaceholder.text = "Enter more information about the event here...";
		}
	}



	/// <summary> <c>DisplayCharacter()</c> displays the character information on the main card. </summary>
	/// <param name="character"> The character to display, that the editor reads from. </param>
	protected override void DisplayCharacter(Character character)
	{
		// Start of base method
		base.DisplayCharacter(character);

		// Show placeholders
		eventEditorNamePlaceholder.text = character.name;
		eventEditorDetailPlaceholder.text = character.title;
		eventEditorInfoPlaceholder.text = character.information;
	}



	/// <summary> <c>UpdateAllEventsDropdowns()</c> updates the events dropdown. </summary>
	/// <param name="index"> The index to select. </param>
	/// <param name="excludeMain"> Should we exclude the main dropdown. </param>
	protected void UpdateAllEventsDropdowns(int index, bool excludeMain = false)
	{
		// Update the "main" events dropdown, if needed
		if (!excludeMain) UpdateEventsDropdown(eventsDropdown, index);

		// Update the prerequisite event dropdowns
		PrerequisiteEvent[] prereqs = currentEvent.prerequisiteEvents;

		// If there are none
		if (currentEvent.prerequisiteEvents == null || currentEvent.prerequisiteEvents.Length == 0)
		{
			// Passing -1 selects "None", because prerequisite mode adds 1 to the option.
			UpdateEventsDropdown(eventEditorPrereqDropdown[0], -1, DropdownSetupMode.Prereq);
			UpdateEventsDropdown(eventEditorPrereqDropdown[1], -1, DropdownSetupMode.Prereq);
		}
		// If there are
		else
		{
			// A null slot selects "None". Otherwise the position is computed with the current
			// event excluded, matching the filtered list.
			UpdateEventsDropdown(eventEditorPrereqDropdown[0], prereqs[0] != null ? eventCollection.FindEventIterator(prereqs[0].eventId, currentEvent.id, true) : -1, DropdownSetupMode.Prereq);
			UpdateEventsDropdown(eventEditorPrereqDropdown[1], prereqs[1] != null ? eventCollection.FindEventIterator(prereqs[1].eventId, currentEvent.id, true) : -1, DropdownSetupMode.Prereq);
		}

		// Update the initial event dropdown
		UpdateEventsDropdown(initialEventDropdown, eventCollection.FindEventIterator(eventCollection.initialEvent, -1000, true), DropdownSetupMode.Default);
	}



	// Modes for the dropdown setup
	protected enum DropdownSetupMode { Main, Prereq, Default }



	/// <summary> <c>UpdateEventsDropdown()</c> updates the dropdown. </summary>
	/// <param name="eventsDropdown"> The dropdown to update. </param>
	/// <param name="optionToSelect"> The option to select. </param>
	/// <param name="mode"> The mode (main, prereq, default) to set it up. </param>
	protected void UpdateEventsDropdown(Dropdown eventsDropdown, int optionToSelect = 0, DropdownSetupMode mode = DropdownSetupMode.Main)
	{
		eventsDropdown.ClearOptions();
		// Only prerequisite dropdowns get a leading "None" option, which shifts all of their
		// indices by one.
		if (mode == DropdownSetupMode.Prereq) eventsDropdown.options.Add(new Dropdown.OptionData("None"));

		// Fill in options with events
		for (int i = 0; i < eventCollection.events.Count; i++)
		{
			// Main lists every event. Prereq skips the current event and total endings. Default
			// skips total endings only. In the filtered modes, option positions differ from list
			// positions.
			if (mode == DropdownSetupMode.Main ||
				mode == DropdownSetupMode.Prereq && currentEvent.id != eventCollection.events[i].id && !eventCollection.events[i].IsTotalEnding() ||
				mode == DropdownSetupMode.Default && !eventCollection.events[i].IsTotalEnding())
			{
				Event currEvent = eventCollection.events[i];

				string dropdownOption =
					ConvertMonth(currEvent.month)
					+ (currEvent.year != 0 ? currEvent.year + ", " : "")
					+ currEvent.name;

				if (dropdownOption != "")
				{
					eventsDropdown.options.Add(new Dropdown.OptionData(dropdownOption));
				}
				else
				{
					eventsDropdown.options.Add(new Dropdown.OptionData("Unnamed event"));
				}
			}
		}

		// Only do this for the main drop down
		if (mode == DropdownSetupMode.Main)
		{
			// "New..." is always last in the main dropdown, so its index equals the event count,
			// which SelectEvent uses to create an event.
			eventsDropdown.options.Add(new Dropdown.OptionData("New..."));
		}

		// Set option
		int val = mode != DropdownSetupMode.Prereq ? optionToSelect : optionToSelect + 1;
		eventsDropdown.value = val;
		// The caption is set explicitly so it updates even when the value has not changed.
		eventsDropdown.captionText.text = eventsDropdown.options[val].text;
	}



	/// <summary> <c>ChangeBackground()</c> changes the background of the event editor. </summary>
	public void ChangeBackground()
	{
		// Play SFX and reset selected game object
		Audio.Instance.PlaySFX(0, true);
		eventSystem.SetSelectedGameObject(null);

		// Change background visual
		ChangeVisual(eventBackgrounds, mainEventCard.eventBackground);
	}



	/// <summary> <c>ChangeBackgroundColor()</c> changes the background color of the event editor. This only affects visuals and does not
	///  actually change the <c>Color</c> in the object. </summary>
	public void ChangeBackgroundColor()
	{
		// Play SFX and reset selected game object
		Audio.Instance.PlaySFX(0, true);
		eventSystem.SetSelectedGameObject(null);

		// Change background colour
		ChangeColour(backgroundColours, mainEventCard.eventBackground);
		// The colour button mirrors the new background colour.
		colourButton.color = mainEventCard.eventBackground.color;
	}
	/*                                                                              */
	/*  ------------------------------------------------------------------------------  */
	#endregion
}
