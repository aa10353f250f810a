/*
 * Drives the character editor of scene 2 through Play. Each test starts the scene fresh with
 * Play.Start(2) and sends commands through Play.Do: "set" puts a value into a control, and a bare
 * name calls that editor method. It then checks the text Play.Show gives back for a control, or
 * reaches fields through Play.Find and methods through Play.Call. The text from Show quotes a
 * control's current text, lists a dropdown's options in brackets, and gives an image as its
 * sprite's array and index followed by its colour. The example holds three characters and then
 * "New...", so dropdown index 3 is the entry that adds a character. Example.Start starts a scene
 * again on Play.folder, and that is how the save tests check what lasts between starts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> The character editor's jobs, through scene 2 as the example builds it, and the rules that they rest on. </summary>
public class CharacterEditorTests
{
	[Fact]
	public void TheEditorOpensOnTheFirstCharacter()
	{
		Play.Start(2);

		// The first of the three example characters is selected and loaded. The dropdown ends with
		// the "New..." entry.
		Assert.Equal("\"Colonel Ashby\" of [Colonel Ashby | Master Pell | Unnamed character | New...]", Play.Show("EditorCharacter.characters"));
		Assert.Equal("\"Officer of Horse\"", Play.Show("EditorCharacter.characterTitle"));
		Assert.Equal("\"Colonel Ashby\"", Play.Show("EditorCharacter.characterName"));
		// The hat image shows the second sprite of the hats array in a dark grey. The test near
		// the end of this file uses that same grey as the colour a look starts over at.
		Assert.Equal("hats[1] RGBA(0.100, 0.100, 0.100, 1.000)", Play.Show("EditorCharacter.mainEventCard.characterHat"));
		Assert.Equal("blank RGBA(0.870, 0.670, 0.520, 1.000)", Play.Show("EditorCharacter.colourButtons[0]"));
		Assert.Equal("blank RGBA(0.550, 0.350, 0.150, 1.000)", Play.Show("EditorCharacter.colourButtons[4]"));
	}

	[Fact]
	public void ACharacterLeftKeepsItsEdits()
	{
		Play.Start(2);
		// Visual number 5 steps the clothes, as the look test shows, so Ashby's clothes go from
		// clothes[1] to clothes[2] before Master Pell at index 1 is loaded.
		Play.Do("set EditorCharacter.characterTitle Colonel of Foot", "EditorCharacter.ChangeSpecificVisual 5", "set EditorCharacter.characters 1", "EditorCharacter.SelectCharacter");

		Assert.Equal("\"Preacher of Southwark\"", Play.Show("EditorCharacter.characterTitle"));
		Assert.StartsWith("hats[2]", Play.Show("EditorCharacter.mainEventCard.characterHat"));

		// Nothing has been saved, so the edited title and clothes must have been kept in memory
		// when the selection moved away.
		Play.Do("set EditorCharacter.characters 0", "EditorCharacter.SelectCharacter");

		Assert.Equal("\"Colonel of Foot\"", Play.Show("EditorCharacter.characterTitle"));
		Assert.StartsWith("clothes[2]", Play.Show("EditorCharacter.mainEventCard.characterClothes"));
	}

	[Fact]
	public void TheNameFollowsIntoTheDropdownAndTheInformationOpensWithItsView()
	{
		Play.Start(2);
		// UpdateDropdownEntry copies the name field into the selected entry, so only that entry's
		// text changes.
		Play.Do("set EditorCharacter.characterName Ashby", "EditorCharacter.UpdateDropdownEntry");

		Assert.Equal("\"Ashby\" of [Ashby | Master Pell | Unnamed character | New...]", Play.Show("EditorCharacter.characters"));

		// A "set" with no value empties the name, and the entry then falls back to "Unnamed
		// character".
		Play.Do("set EditorCharacter.characterName", "EditorCharacter.UpdateDropdownEntry");

		Assert.StartsWith("\"Unnamed character\" of [Unnamed character |", Play.Show("EditorCharacter.characters"));
		Assert.EndsWith("(locked)", Play.Show("EditorCharacter.characterInfo"));

		// The information field is locked, so typing into it leaves the stored text as it was.
		Play.Do("set EditorCharacter.characterInfo Typed");

		Assert.Equal("\"Ashby rode with the army through the wars and expects to be remembered for it.\" (locked)", Play.Show("EditorCharacter.characterInfo"));

		// The first ShowEventInfo unlocks the field so that typing takes effect, and the second
		// call locks it again.
		Play.Do("EditorCharacter.ShowEventInfo", "set EditorCharacter.characterInfo Typed");

		Assert.Equal("\"Typed\"", Play.Show("EditorCharacter.characterInfo"));

		Play.Do("EditorCharacter.ShowEventInfo");

		Assert.EndsWith("(locked)", Play.Show("EditorCharacter.characterInfo"));
	}

	[Fact]
	public void TheLookStepsThroughItsSpritesAndColours()
	{
		Play.Start(2);
		// Array order matches the visual numbers: ChangeSpecificVisual 1 steps hair, 2 the hat, 3
		// the eyes, 4 the beard and 5 the clothes.
		string[] parts = { "Hair", "Hat", "Eyes", "Beard", "Clothes" };
		string[] before = parts.Select(p => Play.Show("EditorCharacter.mainEventCard.character" + p).Split(' ')[0]).ToArray();
		string[] after = { "hair[0]", "hats[2]", "eyes[2]", "beards[2]", "clothes[2]" };
		for (int i = 0; i < 5; i++)
			Play.Do("EditorCharacter.ChangeSpecificVisual " + (i + 1));

		// One step each moves hats, eyes, beards and clothes from index 1 to 2, while hair goes
		// from index 2 back to 0.
		Assert.Equal(new[] { "hair[2]", "hats[1]", "eyes[1]", "beards[1]", "clothes[1]" }, before);
		Assert.Equal(after, parts.Select(p => Play.Show("EditorCharacter.mainEventCard.character" + p).Split(' ')[0]));

		// Stepping the hat and the beard once more hides colour buttons 2 and 4, the buttons for
		// those two parts.
		Play.Do("EditorCharacter.ChangeSpecificVisual 2", "EditorCharacter.ChangeSpecificVisual 4");

		Assert.Equal("hidden", Play.Show("EditorCharacter.colourButtons[2]"));
		Assert.Equal("hidden", Play.Show("EditorCharacter.colourButtons[4]"));

		for (int i = 0; i < 5; i++)
			Play.Do("EditorCharacter.ChangeSpecificColour " + i);

		// Going by the asserts, colour 0 tints both body and head, 1 the hair, 2 the hat and 3 the
		// eyes. Hair and beard end on the same colour.
		Assert.Equal("blank RGBA(0.550, 0.380, 0.260, 1.000)", Play.Show("EditorCharacter.mainEventCard.characterBody"));
		Assert.EndsWith("RGBA(0.550, 0.380, 0.260, 1.000)", Play.Show("EditorCharacter.mainEventCard.characterHead"));
		Assert.EndsWith("RGBA(0.850, 0.750, 0.500, 1.000)", Play.Show("EditorCharacter.mainEventCard.characterHair"));
		Assert.EndsWith("RGBA(0.400, 0.200, 0.100, 1.000)", Play.Show("EditorCharacter.mainEventCard.characterHat"));
		Assert.EndsWith("RGBA(0.300, 0.550, 0.300, 1.000)", Play.Show("EditorCharacter.mainEventCard.characterEyes"));
		Assert.EndsWith("RGBA(0.850, 0.750, 0.500, 1.000)", Play.Show("EditorCharacter.mainEventCard.characterBeard"));
		// The colour button takes on the colour it has just applied.
		Assert.Equal("blank RGBA(0.300, 0.550, 0.300, 1.000)", Play.Show("EditorCharacter.colourButtons[3]"));
	}

	[Fact]
	public void NewAddsAnEmptyCharacterWithAFreshId()
	{
		Play.Start(2);
		// Index 3 is "New...", so selecting it adds a character and inserts it ahead of "New...".
		Play.Do("set EditorCharacter.characters 3", "EditorCharacter.SelectCharacter");
		List<Character> characters = ((CharacterCollection)Play.Find("EditorCharacter.characterCollection")).characters;

		Assert.Equal("\"Unnamed character\" of [Colonel Ashby | Master Pell | Unnamed character | Unnamed character | New...]", Play.Show("EditorCharacter.characters"));
		Assert.Equal("\"\"", Play.Show("EditorCharacter.characterName"));
		// The event name reads as null for the new character, not as an empty quote.
		Assert.Null(Play.Show("EditorCharacter.eventName"));
		// The fresh id differs from the example ids 1 to 3 and from -1, which GetUniqueID returns
		// when no id is free.
		Assert.DoesNotContain(characters[3].id, new[] { 1, 2, 3, -1 });
		Assert.Matches("^hats\\[\\d\\] ", Play.Show("EditorCharacter.mainEventCard.characterHat"));

		// Index 9999 is past the end of the options. The 504 distinct ids (three example
		// characters, the first new one and these 500) show that each such pick added a character
		// with an id of its own.
		for (int i = 0; i < 500; i++)
			Play.Do("set EditorCharacter.characters 9999", "EditorCharacter.SelectCharacter");

		Assert.Equal(504, characters.Select(c => c.id).Distinct().Count());
	}

	[Fact]
	public void DeletingKeepsTheLastCharacter()
	{
		Play.Start(2);
		// With Master Pell selected, deletion is allowed, so the confirm button is enabled.
		Play.Do("set EditorCharacter.characters 1", "EditorCharacter.SelectCharacter", "EditorCharacter.UpdateDeleteDialogue");

		Assert.Equal("enabled", Play.Show("EditorCharacter.yesDeleteButton"));

		// The two deletes remove both named characters. The third example character, the unnamed
		// merchant, is left and selected.
		Play.Do("EditorCharacter.DeleteCharacter", "EditorCharacter.DeleteCharacter", "EditorCharacter.UpdateDeleteDialogue");

		Assert.Equal("\"Unnamed character\" of [Unnamed character | New...]", Play.Show("EditorCharacter.characters"));
		Assert.Equal("\"A merchant of the City\"", Play.Show("EditorCharacter.characterTitle"));
		Assert.Equal("disabled", Play.Show("EditorCharacter.yesDeleteButton"));
		// When one character remains, the dialogue gives this reason and the confirm button stays
		// disabled.
		Assert.Equal("\"You cannot delete the last remaining character.\"", Play.Show("EditorCharacter.deleteDialogue"));
	}

	[Fact]
	public void SavedCharactersAreThereAtTheNextStart()
	{
		Play.Start(2);
		// OpenMenu toggles the menu. While the menu shows, the save and visual buttons are hidden.
		Play.Do("EditorCharacter.OpenMenu");

		Assert.Equal("shown", Play.Show("EditorCharacter.menu"));
		Assert.Equal("hidden", Play.Show("EditorCharacter.saveButton"));
		Assert.Equal("hidden", Play.Show("EditorCharacter.visualButtons"));

		// The second OpenMenu closes the menu again, and that brings the delete button back.
		Play.Do("set EditorCharacter.characterName Ashby", "EditorCharacter.ChangeSpecificVisual 2", "EditorCharacter.ChangeSpecificColour 1", "EditorCharacter.Save", "EditorCharacter.OpenMenu");

		Assert.Equal("shown", Play.Show("EditorCharacter.deleteButton"));

		// Starting the editor again on the same folder loads what Save wrote: the new name and the
		// hat at hats[2] keeping its grey.
		Example.Start(2, Play.folder);

		Assert.StartsWith("\"Ashby\" of [Ashby |", Play.Show("EditorCharacter.characters"));
		Assert.Equal("hats[2] RGBA(0.100, 0.100, 0.100, 1.000)", Play.Show("EditorCharacter.mainEventCard.characterHat"));

		// Two left answers in the game reach Ashby's event, which shows the saved name and the new
		// hair colour.
		Example.Start(1, Play.folder);
		Play.Do("Game.MakeChoiceAboutEvent true", "Game.MakeChoiceAboutEvent true");

		Assert.Equal("\"Ashby\"", Play.Show("Game.eventName"));
		Assert.EndsWith("RGBA(0.850, 0.750, 0.500, 1.000)", Play.Show("Game.mainEventCard.characterHair"));
	}

	[Fact]
	public void UniqueIdsAreNotInUseAndRunOut()
	{
		Play.Start(2);
		// The list fills with every id from 0 to 9999 except 1234.
		List<int> used = (List<int>)Play.Find("EditorCharacter.usedIds");
		used.AddRange(Enumerable.Range(0, 10000).Where(i => i != 1234));

		// Called with 5, the method finds 1234, the only free id. Called with 9999, it finds none
		// and returns -1.
		Assert.Equal(1234, Play.Call("EditorCharacter", "GetUniqueID", 5));
		Assert.Equal(-1, Play.Call("EditorCharacter", "GetUniqueID", 9999));
	}

	[Fact]
	public void AnUnlistedLookStartsOverAtTheFirst()
	{
		Play.Start(2);
		// The hat gets a sprite that is not in the hats array and a colour that is not in the
		// palette.
		Sprite[] hats = (Sprite[])Play.Find("EditorCharacter.hats");
		Image hat = (Image)Play.Find("EditorCharacter.mainEventCard.characterHat");
		hat.sprite = new Sprite();
		hat.color = new Color(0.123f, 0.2f, 0.3f);

		// A sprite that is not in the array gives -1.
		Assert.Equal(-1, Play.Call("EditorCharacter", "GetVisualIterator", hats, hat));

		// From -1, one step lands on hats[0], and the colour starts over at the dark grey seen on
		// the first character at start.
		Play.Do("EditorCharacter.ChangeSpecificVisual 2", "EditorCharacter.ChangeSpecificColour 2");

		Assert.Same(hats[0], hat.sprite);
		Assert.Equal(0, Play.Call("EditorCharacter", "GetVisualIterator", hats, hat));
		Assert.Equal("RGBA(0.100, 0.100, 0.100, 1.000)", hat.color.ToString());
	}
}
