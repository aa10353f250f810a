/*
 * Plays scene 1, the game itself, with the same Play commands, plus "wait" to let time pass and
 * "key" to send input axes and buttons. Begin starts the scene with the choices and pause button
 * showing and the tutorial hidden, so tests skip the first-play tutorial. Tests set power bar
 * fills, the completed-events map or the random event list through Play.Find to reach a state
 * quickly. Writing Save.data before the start sets up a player who has seen endings already.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary> The game's jobs, through scene 1 as the example builds it, and the rules that they rest on. </summary>
public class GameTests
{
	static void Begin()
	{
		Play.Start(1);
		Play.Do("set Game.choices true", "set Game.pauseButton true", "set Game.tutorialScreen false");
	}

	[Fact]
	public void AFirstPlayShowsTheFirstEventUnderTheTutorial()
	{
		Play.Start(1);

		Assert.Equal("\"The Instrument of Government\"", Play.Show("Game.eventName"));
		Assert.Equal("\"Whitehall\"", Play.Show("Game.eventDetail"));
		Assert.Equal("\"Take the title\"", Play.Show("Game.leftChoice"));
		Assert.Equal("\"December 1653\"", Play.Show("Game.currentMonthAndYearText"));
		Assert.Equal("\"0 months in power\"", Play.Show("Game.monthsText"));
		// With no save, the tutorial covers the first event and its choices are hidden.
		Assert.Equal("shown", Play.Show("Game.tutorialScreen"));
		Assert.Equal("hidden", Play.Show("Game.choices"));

		// A save that lists a seen ending skips the tutorial.
		Play.Start(1, folder => File.WriteAllText(Path.Combine(folder, "Save.data"), "{ \"endingsSeen\": [ 7 ] }"));

		Assert.Equal("shown", Play.Show("Game.choices"));
		Assert.Equal("hidden", Play.Show("Game.tutorialScreen"));
	}

	[Fact]
	public void ChoicesShowTheirOutcomeAndMoveThePowers()
	{
		Begin();
		// A left answer shows its outcome and turns the right button into "Continue". The army
		// bar, powers[2], moves to 0.6.
		Play.Do("wait 2", "Game.MakeChoiceAboutEvent true");

		Assert.Equal("\"You are installed as Lord Protector, dressed in plain black.\"", Play.Show("Game.mainEventCard.eventOutcome"));
		Assert.Equal("\"Continue\"", Play.Show("Game.rightChoice"));
		Assert.Equal("\"History followed\"", Play.Show("Game.alignmentText"));
		Assert.EndsWith("fill 0.60", Play.Show("Game.powers[2]"));

		// The next true continues to Ashby's event. With the horizontal axis held right, the
		// alignment text and the army bar read as the asserts below give.
		Play.Do("Game.MakeChoiceAboutEvent true", "wait 1", "key Horizontal 1");

		Assert.Equal("\"Colonel Ashby\"", Play.Show("Game.eventName"));
		Assert.Equal("\"History altered\"", Play.Show("Game.alignmentText"));
		Assert.EndsWith("fill 0.40", Play.Show("Game.powers[2]"));

		Play.Do("key Horizontal -1", "wait 1", "Game.MakeChoiceAboutEvent true");

		Assert.Equal("Show True", Play.Show("Game.powersAnimator"));

		// The Sabbath's left choice has no outcome, so the next month comes at once.
		Play.Do("Game.MakeChoiceAboutEvent true", "wait 1", "Game.MakeChoiceAboutEvent true");

		Assert.Equal("\"April 1654\"", Play.Show("Game.currentMonthAndYearText"));
		Assert.Equal("\"Parliament Quarrels\"", Play.Show("Game.eventName"));

		Play.Do("wait 1", "Game.MakeChoiceAboutEvent true");

		Assert.Equal("Show False", Play.Show("Game.powersAnimator"));
	}

	[Fact]
	public void ContinuingAdvancesTheDateUntilAPowerFails()
	{
		Begin();
		// False answers right, then continues. The date moves on one month and the count uses the
		// singular "month".
		Play.Do("Game.MakeChoiceAboutEvent false", "Game.MakeChoiceAboutEvent false");

		Assert.Equal("\"January 1654\"", Play.Show("Game.currentMonthAndYearText"));
		Assert.Equal("\"1 month in power\"", Play.Show("Game.monthsText"));
		Assert.Equal("State 2", Play.Show("Game.animatedEventCard.animator"));

		// Four more months of right answers bring Mutiny, and the army bar turns magenta.
		for (int i = 0; i < 4; i++)
			Play.Do("wait 1", "Game.MakeChoiceAboutEvent false", "Game.MakeChoiceAboutEvent false");

		Assert.Equal("\"Mutiny\"", Play.Show("Game.eventName"));
		Assert.StartsWith("blank RGBA(1.000, 0.000, 1.000", Play.Show("Game.powers[2]"));
	}

	[Fact]
	public void AnEndingIsSavedAndCounted()
	{
		Begin();
		((Image)Play.Find("Game.powers[0]")).fillAmount = 1f;
		// The church bar set full brings its ending after the next continue.
		Play.Do("Game.ContinueGame true", "wait 1", "Game.MakeChoiceAboutEvent true", "Game.MakeChoiceAboutEvent true");

		Assert.Equal("shown", Play.Show("Game.gameOver"));
		// One ending out of nine is counted as seen, the game-over music plays, and the ending's
		// id 100 is written to Save.data.
		Assert.Equal("\"Seen 1/9 outcomes.\"", Play.Show("Game.endingsSeen"));
		Assert.StartsWith("gameOverTracks", Play.Show("Audio.music"));
		Assert.Contains("100", File.ReadAllText(Path.Combine(Play.folder, "Save.data")));

		// A restart reads the seen ending back from the save.
		Example.Start(1, Play.folder);

		Assert.Equal(new List<int> { 100 }, ((Save)Play.Find("Game.saveGame")).endingsSeen);
	}

	[Fact]
	public void PauseAndTheEventInfoToggle()
	{
		Begin();
		// The pause key shows the menu, hides the choices and pauses the music.
		Play.Do("wait 2", "key Pause");

		Assert.Equal("shown", Play.Show("Game.pauseMenu"));
		Assert.Equal("hidden", Play.Show("Game.choices"));
		Assert.Contains(" paused ", Play.Show("Audio.music"));

		// PauseGame resumes. The information key then hides the choices and shows the outcome text
		// opaque, and ShowEventInfo undoes both.
		Play.Do("Game.PauseGame", "key Information");

		Assert.Equal("hidden", Play.Show("Game.pauseMenu"));
		Assert.Contains(" playing ", Play.Show("Audio.music"));
		Assert.DoesNotContain("transparent", Play.Show("Game.mainEventCard.eventOutcome"));
		Assert.Equal("hidden", Play.Show("Game.choices"));

		Play.Do("Game.ShowEventInfo");

		Assert.EndsWith("(transparent)", Play.Show("Game.mainEventCard.eventOutcome"));
		Assert.Equal("shown", Play.Show("Game.choices"));
	}

	[Fact]
	public void MissingOrMalformedDataShowsTheError()
	{
		// With Events.data deleted, the error names the missing file, the choices stay hidden and
		// the power bars' event triggers are turned off.
		Play.Start(1, folder =>
		{
			File.Delete(Path.Combine(folder, "Events.data"));
			File.WriteAllText(Path.Combine(folder, "Save.data"), "{ \"endingsSeen\": [ 7 ] }");
		});

		Assert.Equal("\"Event data file not found.\"", Play.Show("Game.errorMessage"));
		Assert.Equal("hidden", Play.Show("Game.choices"));
		Assert.False(((Image)Play.Find("Game.powers[3]")).gameObject.GetComponentInParent<EventTrigger>().enabled);

		// Truncated JSON in Characters.data shows the error screen with the formatting message.
		Play.Start(1, folder => File.WriteAllText(Path.Combine(folder, "Characters.data"), "{ \"characters\": ["));

		Assert.Equal("shown", Play.Show("Game.errorScreen"));
		Assert.Equal("\"Error reading character data file. Please check that the file is properly formatted.\"", Play.Show("Game.errorMessage"));
	}

	[Fact]
	public void TheNextEventIsThisMonthsThenTheYearsThenARandomOneWhosePrerequisitesAreMet()
	{
		Play.Start(1);
		Game game = (Game)Play.Find("Game");
		Dictionary<int, char> completed = (Dictionary<int, char>)Play.Find("Game.completedEventsAndChoices");
		// UpdateDate has to run first, so that FindNextEvent has the current date to look up this
		// month's event.
		game.UpdateDate();

		// This month's event comes first, then event 5 once event 2 is answered.
		Assert.Equal(2, game.FindNextEvent().id);

		completed.Add(2, 'r');

		Assert.Equal(5, game.FindNextEvent().id);

		completed.Add(5, 'l');

		// With 2 answered right, random picks come only from 20 and 21, over 30 draws.
		for (int i = 0; i < 30; i++)
			Assert.Contains(game.FindNextEvent().id, new[] { 20, 21 });

		completed[2] = 'l';

		// Answering 2 left lets event 22 appear within 60 random draws.
		Assert.Contains(22, Enumerable.Range(0, 60).Select(i => game.FindNextEvent().id));
	}

	[Fact]
	public void WhenNoEventCanFollowTheErrorShows()
	{
		// The one random event left waits on a left answer to event 2; then none are left.
		foreach (bool none in new[] { false, true })
		{
			Begin();
			Dictionary<int, char> completed = (Dictionary<int, char>)Play.Find("Game.completedEventsAndChoices");
			// Events 2 to 7 are marked answered right. The random list is then either emptied or
			// cut down to event 22, which needs a left answer to 2, and either way no event can
			// follow.
			foreach (int id in new[] { 2, 3, 4, 5, 6, 7 })
				completed.Add(id, 'r');
			((List<Event>)Play.Find("Game.randomEvents")).RemoveAll(e => none || e.id != 22);
			Play.Do("Game.ContinueGame true");

			Assert.Equal("shown", Play.Show("Game.errorScreen"));
			Assert.Equal("\"No event can follow. Please check the event data file.\"", Play.Show("Game.errorMessage"));
			Assert.Equal("hidden", Play.Show("Game.choices"));
		}
	}

	[Fact]
	public void TheSaveKeepsOnlyEndingsThatStillExist()
	{
		// Ids 3, 20 and 999 are dropped from the save because they are not endings in the example
		// data, while 7 and 100 are kept.
		Play.Start(1, folder => File.WriteAllText(Path.Combine(folder, "Save.data"), "{ \"endingsSeen\": [ 3, 999, 7, 20, 100 ] }"));

		Assert.Equal(new List<int> { 7, 100 }, ((Save)Play.Find("Game.saveGame")).endingsSeen);
	}

	[Fact]
	public void OnlyABarAtABoundBringsItsPowersEnding()
	{
		Begin();
		Image[] powers = (Image[])Play.Find("Game.powers");
		// Fills of 0.99 and 0.02 are not at a bound, so play goes on to Arrears.
		powers[1].fillAmount = 0.99f;
		powers[3].fillAmount = 0.02f;
		Play.Do("Game.ContinueGame true");

		Assert.Equal("\"Ashby asks for the arrears of his regiment's pay.\"", Play.Show("Game.eventQuestion"));

		// Parliament counts while it is not assembled.
		powers[3].fillAmount = 0.01f;
		// A parliament fill of 0.01 counts as the low bound and brings its ending.
		Play.Do("wait 1", "Game.ContinueGame true");

		Assert.Equal("\"An Empty Chamber\"", Play.Show("Game.eventName"));

		Begin();
		((Image)Play.Find("Game.powers[1]")).fillAmount = 1f;
		// A populace bar set full brings its high ending after a right answer.
		Play.Do("Game.ContinueGame false");

		Assert.Equal("\"The People's Protector\"", Play.Show("Game.eventName"));
	}
}
