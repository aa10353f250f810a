/*
 * Tests the data classes on their own, with no scene. Prerequisites are checked against a map from
 * completed event ids to the side answered, 'l' or 'r'. In an EventCollection the tests cover list
 * positions and ids that can skip one id and total endings, the count of endings and their lookup
 * by power and side, which events count as random, and finding a character by id or by name.
 * Ending builds an event whose two choices both end the game.
 */
using System.Collections.Generic;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> The rules of the data classes that the game and the editors rest on. </summary>
public class DataTests
{
	static Event Ending(int id)
	{
		Event ending = new Event(id);
		ending.leftChoice.isChoiceGameEnding = true;
		ending.rightChoice.isChoiceGameEnding = true;
		return ending;
	}

	[Fact]
	public void PrerequisitesNeedTheEventCompletedOnTheSideThatMatters()
	{
		// A null slot in the prerequisite array is skipped, since the later assert with event 1
		// answered right passes.
		Event later = new Event(5) { prerequisiteEvents = new[] { new PrerequisiteEvent { eventId = 1, choice = 'r' }, null } };
		Event anySide = new Event(6) { prerequisiteEvents = new[] { new PrerequisiteEvent { eventId = 1, choiceMatters = false } } };

		// An empty map fails, and so does event 1 answered left while the prerequisite wants
		// right.
		Assert.False(later.PrerequisitesMet(new Dictionary<int, char>()));
		Assert.False(later.PrerequisitesMet(new Dictionary<int, char> { { 1, 'l' } }));
		Assert.True(later.PrerequisitesMet(new Dictionary<int, char> { { 1, 'r' } }));
		// With choiceMatters false, either side passes, but the event must still have been
		// completed.
		Assert.True(anySide.PrerequisitesMet(new Dictionary<int, char> { { 1, 'l' } }));
		Assert.False(anySide.PrerequisitesMet(new Dictionary<int, char> { { 2, 'l' } }));
	}

	[Fact]
	public void ListPositionsAndIdsLeaveOutTheExcludedEventAndTotalEndings()
	{
		// Positions 0 to 3 hold ids 10 to 13, and 11 is an ending on both sides.
		EventCollection collection = new EventCollection { events = { new Event(10), Ending(11), new Event(12), new Event(13) } };

		// A plain lookup counts every event. With the flag set, ending 11 is skipped, so 13 moves
		// to position 2. No event has id -1000, so that value leaves nothing out.
		Assert.Equal(3, collection.FindEventIterator(13));
		Assert.Equal(2, collection.FindEventIterator(13, -1000, true));
		// Leaving out 12 as well moves 13 to position 1.
		Assert.Equal(1, collection.FindEventIterator(13, 12, true));
		Assert.Equal(-1, collection.FindEventIterator(99));
		// FindEventID is the inverse over the same filtered list of 10, 12 and 13.
		Assert.Equal(12, collection.FindEventID(1, -1000, true));
		Assert.Equal(13, collection.FindEventID(1, 12, true));
		Assert.Equal(11, collection.FindEventID(1));
		// Position 3 is past the filtered list, and the call returns the id passed as the one to
		// leave out, here -1000.
		Assert.Equal(-1000, collection.FindEventID(3, -1000, true));
	}

	[Fact]
	public void EndingsAreCountedAndFoundByPowerAndSide()
	{
		// Only the right choice ends the game, so this event is not a total ending.
		Event oneSided = new Event(20);
		oneSided.rightChoice.isChoiceGameEnding = true;
		EventCollection collection = new EventCollection
		{
			churchHighEndingEvent = 100, churchLowEndingEvent = 101, populaceHighEndingEvent = 102, populaceLowEndingEvent = 103,
			armyHighEndingEvent = 104, armyLowEndingEvent = 105, parliamentHighEndingEvent = 106, parliamentLowEndingEvent = 107,
			events = { new Event(1), oneSided }
		};
		for (int id = 100; id < 108; id++)
			collection.events.Add(Ending(id));

		// The count is nine: the eight two-sided endings plus the one-sided event. An event counts
		// if any of its choices ends the game.
		Assert.Equal(9, collection.GetNumberOfEndings());
		for (int power = 0; power < 4; power++)
		{
			// Powers 0 to 3 map in turn to church, populace, army and parliament. Passing false
			// gives the high ending and true the low one.
			Assert.Equal(100 + 2 * power, collection.FindPowerImbalanceEnding(power, false).id);
			Assert.Equal(101 + 2 * power, collection.FindPowerImbalanceEnding(power, true).id);
		}
		// Power 4 has no ending field, so the result is null.
		Assert.Null(collection.FindPowerImbalanceEnding(4, true));
	}

	[Fact]
	public void RandomEventsAreUndatedAndListed()
	{
		// A year, a month or excludeFromLists each keeps an event out, so only event 1 is random.
		EventCollection collection = new EventCollection { events = { new Event(1), new Event(2) { year = 1654 }, new Event(3) { month = 2 }, new Event(4) { excludeFromLists = true } } };

		Assert.Equal(new[] { 1 }, collection.GetAllRandomEvents().ConvertAll(e => e.id));
	}

	[Fact]
	public void CharactersAreFoundByIdOrName()
	{
		CharacterCollection collection = new CharacterCollection { characters = { new Character(4) { name = "Pell" }, new Character(7) { name = "Ashby" } } };

		Assert.Equal("Ashby", collection.FindCharacter(7).name);
		Assert.Equal(4, collection.FindCharacter("Pell").id);
		// An unknown id or name gives null rather than an error.
		Assert.Null(collection.FindCharacter(5));
		Assert.Null(collection.FindCharacter("Wren"));
	}
}
