/*
 * Drives the event editor of scene 3 the way the character tests drive scene 2. Pick and Select
 * choose dropdown entries by their text, so the tests hold however the options are ordered. Dated
 * events are listed as month, year and name in date order, with "New..." last. Several tests save
 * and then either start the game scene on the same folder or read Events.data back with
 * JsonUtility, to check that edits reach play.
 */
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;

/// <summary> The event editor's jobs, through scene 3 as the example builds it, and the rules that they rest on. </summary>
public class EventEditorTests
{
	//Picks a dropdown's entry by its text, as a user does.
	static void Pick(string path, string entry)
	{
		// FindIndex gives -1 when no option has that text, so a wrong entry sends -1 to the
		// dropdown.
		Play.Do("set " + path + " " + ((Dropdown)Play.Find(path)).options.FindIndex(o => o.text == entry));
	}

	static void Select(string eventEntry)
	{
		// Setting the dropdown is followed by SelectEvent, the call that loads the picked event.
		Pick("EditorEvent.eventsDropdown", eventEntry);
		Play.Do("EditorEvent.SelectEvent");
	}

	[Fact]
	public void TheEditorOpensOnTheFirstEventByDate()
	{
		Play.Start(3);
		string[] entries = ((Dropdown)Play.Find("EditorEvent.eventsDropdown")).options.Select(o => o.text).ToArray();

		// A year-only entry sorts after December 1653 and before January 1654.
		Assert.Equal(new[] { "December 1653, The Instrument of Government", "1654, Rumours of Plague", "January 1654, Arrears" }, entries.Skip(11).Take(3));
		Assert.Equal("New...", entries.Last());
		Assert.Equal("\"" + entries[0] + "\"", Play.Show("EditorEvent.eventEditorName"));
		// The game settings fields show the starting year, month and event from the example.
		Assert.Equal("\"1653\"", Play.Show("EditorEvent.initialYearInputField"));
		Assert.StartsWith("\"December \"", Play.Show("EditorEvent.initialMonthDropdown"));
		Assert.StartsWith("\"December 1653, The Instrument of Government\"", Play.Show("EditorEvent.initialEventDropdown"));

		Select("January 1654, Arrears");

		Assert.Equal("\"Arrears\"", Play.Show("EditorEvent.eventEditorName"));
		Assert.StartsWith("\"January \"", Play.Show("EditorEvent.eventEditorMonth"));
		// Arrears has Colonel Ashby as its character, and the name field's placeholder takes that
		// character's name.
		Assert.StartsWith("\"Colonel Ashby\"", Play.Show("EditorEvent.characters"));
		Assert.Equal("\"Colonel Ashby\"", Play.Show("EditorEvent.eventEditorNamePlaceholder"));
		Assert.Equal("on", Play.Show("EditorEvent.eventLeftChoice.isHistorical"));
		// The military effect is -2, and slot 2 of the effect texts shows the same value.
		Assert.Equal("-2", Play.Show("EditorEvent.eventRightChoice.effectOnMilitary"));
		Assert.Equal("\"-2\"", Play.Show("EditorEvent.eventRightChoice.effectValues[2]"));
		Assert.Equal("eventBackgrounds[1] RGBA(0.900, 0.850, 0.700, 1.000)", Play.Show("EditorEvent.mainEventCard.eventBackground"));
		Assert.Equal("blank RGBA(0.900, 0.850, 0.700, 1.000)", Play.Show("EditorEvent.colourButton"));
	}

	[Fact]
	public void AnEventLeftKeepsItsEditsAndThePrerequisitesListTheOthers()
	{
		Play.Start(3);
		Select("March 1654, The Lord's Day");
		// The edits are made in the form only; leaving the event and coming back checks that they
		// were kept.
		Play.Do("set EditorEvent.eventEditorQuestion Keep the Sabbath?", "set EditorEvent.eventRightChoice.choiceText Ignore him");
		Select("May 1654, A Crown Offered");
		string[] prerequisites = ((Dropdown)Play.Find("EditorEvent.eventEditorPrereqDropdown[0]")).options.Select(o => o.text).ToArray();

		// The list of prerequisites leaves out the event being edited and the Mutiny ending, which
		// leaves ten entries.
		Assert.Contains("March 1654, The Lord's Day", prerequisites);
		Assert.DoesNotContain("May 1654, A Crown Offered", prerequisites);
		Assert.DoesNotContain("Mutiny", prerequisites);
		Assert.Equal(10, prerequisites.Length);

		Select("March 1654, The Lord's Day");

		Assert.Equal("\"Keep the Sabbath?\"", Play.Show("EditorEvent.eventEditorQuestion"));
		Assert.Equal("\"Ignore him\"", Play.Show("EditorEvent.eventRightChoice.choiceText"));
	}

	[Fact]
	public void EditingFollowsIntoTheDropdownsAndTheCard()
	{
		Play.Start(3);
		Select("January 1654, Arrears");
		// UpdateDropdownEntries rebuilds the entry from the new name and month, so it reads
		// February 1654.
		Play.Do("set EditorEvent.eventEditorName Pay", "set EditorEvent.eventEditorMonth 2", "EditorEvent.UpdateDropdownEntries");

		Assert.StartsWith("\"February 1654, Pay\"", Play.Show("EditorEvent.eventsDropdown"));

		// Character 0 hides the character on the card, and the placeholder goes back to its
		// default prompt.
		Play.Do("set EditorEvent.characters 0", "EditorEvent.SelectCharacter");

		Assert.Equal("hidden", Play.Show("EditorEvent.mainEventCard.displayedCharacter"));
		Assert.Equal("\"Enter event name here...\"", Play.Show("EditorEvent.eventEditorNamePlaceholder"));

		// Church effect 3 shows in effect slot 0, and two calls of SetPrereqChoice turn
		// prerequisite button 1 to "Any". The background steps to eventBackgrounds[2] with a new
		// tint, and ShowEventInfo leaves the info empty and locks the characters dropdown.
		Play.Do("set EditorEvent.eventLeftChoice.effectOnChurch 3", "EditorEvent.SetPrereqChoice 1", "EditorEvent.SetPrereqChoice 1",
			"EditorEvent.ChangeBackground", "EditorEvent.ChangeBackgroundColor", "EditorEvent.ShowEventInfo");

		Assert.Equal("\"3\"", Play.Show("EditorEvent.eventLeftChoice.effectValues[0]"));
		Assert.Equal("\"Any\"", Play.Show("EditorEvent.eventEditorPrereqButton[1]"));
		Assert.Equal("eventBackgrounds[2] RGBA(0.750, 0.800, 0.900, 1.000)", Play.Show("EditorEvent.mainEventCard.eventBackground"));
		Assert.Equal("\"\"", Play.Show("EditorEvent.eventEditorInfo"));
		Assert.EndsWith("(locked)", Play.Show("EditorEvent.characters"));

		// A second ShowEventInfo locks the information field and keeps its empty text.
		Play.Do("EditorEvent.ShowEventInfo");

		Assert.Equal("\"\" (locked)", Play.Show("EditorEvent.eventEditorInfo"));
	}

	[Fact]
	public void GameSettingsAreSavedWithTheEvents()
	{
		Play.Start(3);
		// Initial month index 0 reads as January in the game.
		Play.Do("set EditorEvent.initialYearInputField 1654", "set EditorEvent.initialMonthDropdown 0");
		Pick("EditorEvent.initialEventDropdown", "January 1654, Arrears");
		Play.Do("EditorEvent.Save");
		// The game starts on the saved date and event.
		Example.Start(1, Play.folder);

		Assert.Equal("\"January 1654\"", Play.Show("Game.currentMonthAndYearText"));
		Assert.Equal("\"Ashby asks for the arrears of his regiment's pay.\"", Play.Show("Game.eventQuestion"));
	}

	[Fact]
	public void NewAddsAnEmptyEventWithAFreshId()
	{
		Play.Start(3);
		// Selecting "New..." adds "Unnamed event" with an empty question and a real id, and
		// "New..." stays the last option.
		Select("New...");
		EventCollection collection = (EventCollection)Play.Find("EditorEvent.eventCollection");

		Assert.Equal("\"Unnamed event\"", Play.Show("EditorEvent.eventsDropdown").Split(" of ")[0]);
		Assert.Equal("New...", ((Dropdown)Play.Find("EditorEvent.eventsDropdown")).options.Last().text);
		Assert.Equal("\"\"", Play.Show("EditorEvent.eventEditorQuestion"));
		Assert.NotEqual(-1, collection.events.Last().id);

		// Each out-of-range pick adds an event, and the ids all stay distinct.
		for (int i = 0; i < 500; i++)
			Play.Do("set EditorEvent.eventsDropdown 9999", "EditorEvent.SelectEvent");

		Assert.Equal(collection.events.Count, collection.events.Select(e => e.id).Distinct().Count());
	}

	[Fact]
	public void DeletingSparesTheLastEventAndThePowerEndings()
	{
		Play.Start(3);
		// A power imbalance ending can never be deleted, so this reason shows and the button is
		// disabled.
		Select("Mutiny");
		Play.Do("EditorEvent.UpdateDeleteDialogue");

		Assert.Equal("\"You cannot delete power imbalance endings.\"", Play.Show("EditorEvent.deleteDialogue"));
		Assert.Equal("disabled", Play.Show("EditorEvent.yesDeleteButton"));

		Select("May 1654, A Crown Offered");
		// After an ordinary delete, the event is gone from the options and the first entry is
		// selected.
		Play.Do("EditorEvent.UpdateDeleteDialogue", "EditorEvent.DeleteEvent");

		Assert.Equal("enabled", Play.Show("EditorEvent.yesDeleteButton"));
		Assert.DoesNotContain("A Crown Offered", Play.Show("EditorEvent.eventsDropdown"));
		Assert.StartsWith("\"" + ((Dropdown)Play.Find("EditorEvent.eventsDropdown")).options[0].text + "\"", Play.Show("EditorEvent.eventsDropdown"));

		EventCollection collection = (EventCollection)Play.Find("EditorEvent.eventCollection");
		// With one event left, the last-event reason shows instead.
		collection.events.RemoveRange(1, collection.events.Count - 1);
		Play.Do("EditorEvent.UpdateDeleteDialogue");

		Assert.Equal("\"You cannot delete the last remaining event.\"", Play.Show("EditorEvent.deleteDialogue"));
	}

	[Fact]
	public void SavedEventsArePlayedAsEdited()
	{
		Play.Start(3);
		Select("Mutiny");
		Play.Do("set EditorEvent.eventLeftChoice.isEnding false");
		Select("April 1654, Parliament Quarrels");
		Play.Do("set EditorEvent.eventLeftChoice.effectOnChurch 3");
		Pick("EditorEvent.eventEditorPrereqDropdown[0]", "February 1654, A New Parliament");
		// One SetPrereqChoice makes prerequisite 0 want a right answer, and Save writes
		// Events.data.
		Play.Do("EditorEvent.SetPrereqChoice 0", "EditorEvent.Save");
		EventCollection saved = UnityEngine.JsonUtility.FromJson<EventCollection>(File.ReadAllText(Path.Combine(Play.folder, "Events.data")));

		// Event 105 still saves as a total ending after the left ending flag on Mutiny is cleared.
		Assert.True(saved.FindEvent(105).IsTotalEnding());
		// The church effect of 3 saves as faithAffect 0.3, so the stored value is a tenth of the
		// shown one.
		Assert.Equal(0.3f, saved.FindEvent(6).leftChoice.faithAffect, 4);
		Assert.Equal('r', saved.FindEvent(6).prerequisiteEvents[0].choice);

		foreach (bool left in new[] { false, true })
		{
			Example.Start(1, Play.folder);
			// True answers left and false answers right. The third event answered is February's,
			// so a left answer there fails the saved prerequisite, and Rumours of Plague comes up
			// where Parliament Quarrels would.
			foreach (bool side in new[] { false, false, left, false })
				Play.Do("Game.MakeChoiceAboutEvent " + side, "Game.MakeChoiceAboutEvent " + side, "wait 1");

			Assert.Equal(left ? "\"Rumours of Plague\"" : "\"Parliament Quarrels\"", Play.Show("Game.eventName"));
		}
	}

	[Fact]
	public void TheMenuHidesTheEventControls()
	{
		Play.Start(3);
		// OpenMenu toggles. While the menu shows, all six event controls are hidden, and a second
		// call restores them.
		Play.Do("EditorEvent.OpenMenu");

		Assert.Equal("shown", Play.Show("EditorEvent.menu"));
		foreach (string hidden in new[] { "eventsDropdown", "choices", "gameOptionsButton", "visualButton", "saveButton", "deleteButton" })
			Assert.Equal("hidden", Play.Show("EditorEvent." + hidden));

		Play.Do("EditorEvent.OpenMenu");

		Assert.Equal("hidden", Play.Show("EditorEvent.menu"));
		Assert.Equal("shown", Play.Show("EditorEvent.choices"));
	}

	[Fact]
	public void PrerequisitesRoundTripWithTheCurrentEventLeftOut()
	{
		Play.Start(3);
		Select("Ashby Returns");
		// GetPrereqs reads the prerequisite rows. For Ashby Returns, row 0 wants event 2 with the
		// side counting, and row 1 is empty and gives null.
		PrerequisiteEvent[] read = (PrerequisiteEvent[])Play.Call("EditorEvent", "GetPrereqs");

		Assert.Equal(2, read[0].eventId);
		Assert.True(read[0].choiceMatters);
		Assert.Null(read[1]);

		Select("January 1654, Arrears");
		// Ids are written and read back through the rows, along with the side and whether it
		// matters.
		Play.Call("EditorEvent", "SetPrereqs", (object)new[] { new PrerequisiteEvent { eventId = 7, choice = 'r' }, new PrerequisiteEvent { eventId = 22, choiceMatters = false } });
		read = (PrerequisiteEvent[])Play.Call("EditorEvent", "GetPrereqs");

		Assert.Equal(new[] { 7, 22 }, read.Select(p => p.eventId));
		Assert.Equal('r', read[0].choice);
		Assert.False(read[1].choiceMatters);

		// Passing null clears the rows, and reading them back then gives null.
		Play.Call("EditorEvent", "SetPrereqs", (object)null);

		Assert.Null(Play.Call("EditorEvent", "GetPrereqs"));
	}

	[Fact]
	public void AChoiceReadsBackAsLoaded()
	{
		Play.Start(3);
		EditorChoice editor = (EditorChoice)Play.Find("EditorEvent.eventRightChoice");
		Choice choice = new Choice { choiceText = "Go", choiceOutcomeText = "Gone", isChoiceHistorical = true, dissolveParliament = true, faithAffect = -0.2f, parliamentAffect = 0.5f };
		// LoadIn shows each effect as ten times its stored value: -0.2 shows as -2 and 0.5 as 5.
		editor.LoadIn(choice);

		Assert.Equal("-2", Play.Show("EditorEvent.eventRightChoice.effectOnChurch"));
		Assert.Equal("5", Play.Show("EditorEvent.eventRightChoice.effectOnParliament"));

		Choice read = editor.Read();

		// The JSON of the read Choice matches the loaded one, so a load followed by a read loses
		// no field.
		Assert.Equal(UnityEngine.JsonUtility.ToJson(choice, false), UnityEngine.JsonUtility.ToJson(read, false));
	}
}
